/*
 * Five helper states in declaration order, with None as the default value.
 */
namespace PWD {
    public enum TutorialHelperStates {
        None,
        Completed,
        Activated,
        New,
        WaitingForActivation,
    }
}
