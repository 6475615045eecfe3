/*
 * Choices for what follows a death: remove, continue, stay, or call the target hit.
 */
namespace PWD
{

    public enum OnDeadBehaviors
    {
        Remove,
        Continue,
        Stay,
        CallTargetHit,
        None = Remove,
        Cancel = Remove
    }
}
