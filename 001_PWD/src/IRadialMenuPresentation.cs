public interface IRadialMenuPresentation
{
}
