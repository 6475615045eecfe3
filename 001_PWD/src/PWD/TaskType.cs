/*
 * Three task kinds numbered 0 to 2; the default value is Quest.
 */
namespace PWD {
    public enum TaskType {
        Quest,
        Job,
        Achievment
    }
}
