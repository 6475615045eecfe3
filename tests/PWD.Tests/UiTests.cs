/*
 * Tests UI behaviour on live Unity objects: a controller found through Ui, queued confirm dialogs
 * answered in turn, tutorial highlighting that waits on a click, and crew list selection. Private
 * fields are read and written through Get and Set from TestFields. xUnit builds a new instance for
 * each test, so the constructor initializes Log before every test runs.
 */
using System.Linq;
using BELVANEX.UserInterface;
using PWD.UserInterface;
using UnityEngine;
using Xunit;
using static PWD.Tests.TestFields;

namespace PWD.Tests
{
    public class UiTests
    {
        /// <summary>
        /// Empty subclass that gives Ui.Get a distinct type to look up.
        /// </summary>
        private class ProbeController : UIController
        {
        }

        public UiTests()
        {
            Log.Initialize(5, 3);
        }

        [Fact]
        public void UiFindsTheControllerThatRegisteredItself()
        {
            // Nothing else links probe to Ui, so the assertion holds only if adding the component
            // is enough.
            var probe = new GameObject("Probe").AddComponent<ProbeController>();

            Assert.Same(probe, Ui.Get<ProbeController>());
        }

        [Fact]
        public void ConfirmCallsTheCallbackOfTheChosenButtonAndShowsQueuedDialogsInTurn()
        {
            Log.Initialize(5, 3);
            var modal = new GameObject("Modal").AddComponent<ModalController>();
            var view = NewDialogView(modal);

            string chosen = null;
            // Both dialogs are queued before any click; chosen starts null, and += on null yields
            // just the appended text.
            modal.Confirm("first", "m", () => chosen += "first-yes;", () => chosen += "first-no;");
            modal.Confirm("second", "m", () => chosen += "second-yes;", () => chosen += "second-no;");

            // The int.MaxValue button runs first-yes, and the view stays active because the second
            // dialog is still waiting.
            Click(view, int.MaxValue);
            Assert.Equal("first-yes;", chosen);
            Assert.True(view.gameObject.activeSelf);

            // The int.MinValue button runs second-no; with the queue now empty, the view hides.
            Click(view, int.MinValue);
            Assert.Equal("first-yes;second-no;", chosen);
            Assert.False(view.gameObject.activeSelf);
        }

        [Fact]
        public void TutorialWaitsForTheClickOnItsElementAndRestoresWhatItBroughtToFront()
        {
            var button = new GameObject("Button");
            button.AddComponent<UIEventTrigger>();
            button.AddComponent<TutorialElement>().ApplyTutorialElementId("TestButton");
            var widget = new GameObject("Widget").AddComponent<UIWidget>();
            widget.transform.SetParent(button.transform);
            widget.depth = 3;
            var tutorial = new GameObject("Tutorial").AddComponent<TutorialUi>();

            // BringToFront changes the widget's depth, and RestoreDepth must later put back 3.
            tutorial.BringToFront("TestButton");
            Assert.NotEqual(3, widget.depth);
            var wait = tutorial.WaitForClickOn("TestButton");
            // The wait keeps yielding while no click has arrived; the next MoveNext after OnClick
            // ends it.
            Assert.True(wait.MoveNext());
            Assert.True(wait.MoveNext());
            button.SendMessage("OnClick");
            Assert.False(wait.MoveNext());
            Assert.Equal("TestButton", tutorial.LastClicked);
            tutorial.RestoreDepth("TestButton");
            Assert.Equal(3, widget.depth);
        }

        // The ship window's crew list: a click on a crew member selects it.
        [Fact]
        public void ClickOnACrewMemberInTheListSelectsIt()
        {
            GameStart.Run();
            // The added card gives the grid an item, since First below throws on an empty list.
            Core.PlayerProfile.Collection.AddCard(PWD.CardInstanceHelper.InstantiateCardWithFuseLevel("ranger_crew", 1, PWD.CurrencyAction.Cheat));
            var crew = ShopTests.Prefab<CrewDescriptionController>("Crew", 2);
            Set(Get(crew, "_selectedViewController"), "_rarityStars", Enumerable.Range(0, 7).Select(i => new GameObject("Star")).ToArray());
            crew.Initialize();

            // Passing true also finds items on inactive objects.
            var item = ((UIGrid)Get(crew, "_crewGrid")).GetComponentsInChildren<CrewMemberItemView>(true).First();
            item.gameObject.SendMessage("OnClick");
            Assert.Same(item, crew.SelectedHero);
        }

        private static void Click(CommonModalDialogView view, int priority)
        {
            var grid = (UIGrid)Get(view, "_buttonsGrid");
            // Single throws unless exactly one button has this priority.
            var button = grid.GetComponentsInChildren<AlertDialogButtonView>(true).Single(b => b.Priority == priority);
            button.gameObject.SendMessage("OnClick");
        }
    }
}
