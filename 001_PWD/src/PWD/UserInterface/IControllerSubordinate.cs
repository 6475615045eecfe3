/*
 * Exposes a settable controller typed to a specific UIController subclass.
 */
namespace PWD.UserInterface
{
    public interface IControllerSubordinate<T> where T : UIController
    {
        T Controller { get; set; }
    }
}
