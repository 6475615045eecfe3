using System.Collections;
using PWD.UserInterface;
using Xunit;

public class ScreensTests
{
    class FakePopUp : IWorldMapPopUp
    {
        public bool Opened;

        public void Show(object point) { }
        public void Hide() { }
        public void HideForPoint(object point) { }
        public void Disable() { }
        public bool Enabled { get { return true; } }

        public IEnumerator CheckOpened()
        {
            while (!Opened)
            {
                yield return null;
            }
        }
    }

    [Fact]
    public void PopUpMenuIsOpenedWhenAnyOfItsPopUpsOpens()
    {
        var point = new FakePopUp();
        var zone = new FakePopUp();
        IWorldMapPopUp menu = new WorldMapPopUpDecorator(new IWorldMapPopUp[] { point, zone });

        IEnumerator wait = menu.CheckOpened();
        Assert.True(wait.MoveNext());

        zone.Opened = true;
        Assert.False(wait.MoveNext());
    }
}
