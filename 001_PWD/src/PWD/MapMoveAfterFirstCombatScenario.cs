/*
 * Registers a one-step world map scenario. When its conditions hold, the step pans the world map
 * camera to the raid point, waits for that sequence to finish, and then marks the scenario
 * finished before unlocking.
 */
using System.Collections;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD
{
    internal class MapMoveAfterFirstCombatScenario : BaseScenario
    {
        public override ProfileRegistryKeys ScenarioKey => ProfileRegistryKeys.MapMoveAfterFirstCombatScenario;

        public override ProfileRegistryKeys ScenarioIndexKey => ProfileRegistryKeys.MapMoveAfterFirstCombatScenarioIndex;
        
        public MapMoveAfterFirstCombatScenario()
        {
            // The step is registered with four conditions: not finished, level 1, zone "Zone05_1"
            // locked, and the raid point visible.
            AddOnMapStep(Step,
                StepCondition.NotFinished(true),
                StepCondition.HasLevel(1),
                StepCondition.IsZoneLocked("Zone05_1"),
                StepCondition.IsMapPointVisible("Zone01_Start/Raid"));
        }

        private IEnumerator Step()
        {
            Lock();
            
            // Move to raid
            yield return Ui.Get<WorldmapUIController>().FocusCameraSequence("Zone01_Start/Raid", 0.5f, 0f, 0.3f);

            // Finish is called only after the camera sequence has completed, and before Unlock.
            Finish();
            Unlock();
        }
    }
}
