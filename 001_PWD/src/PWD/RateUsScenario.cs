/*
 * Shows a rate-the-app dialog as a one-step scenario. Step1 reads the previous value of the
 * step-index key, overwrites it with the player's current level, and tells the dialog whether that
 * previous value was positive. The scenario is finished only when the dialog reports it need not
 * be shown again.
 */
using System.Collections;
using UnityEngine;

namespace PWD
{
    /// <summary>
    /// Сценарий показа диалога оценки приложения
    /// Состоит из следующих шагов
    /// шаг 1 — Показ диалога оценки.
    /// </summary>
    class RateUsScenario : BaseScenario
    {
        public RateUsScenario()
        {
            // RateUsCondition receives the same index key that Step1 writes the player level into.
            AddStep(Step1, StepCondition.NotFinished(true),
                StepCondition.WinInRowCount(1),
                StepCondition.RateUsCondition(ScenarioIndexKey),
                StepCondition.OnMap(), StepCondition.NotNeedShowWindows());
        }

        public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.RateUsStarted; } }
        public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.RateUsStepIndex; } }

        IEnumerator Step1()
        {
            Lock();
            StartScenarioStatistic(100, "tutorial_shards");

            var wasRateUsCount = 0;
            // The old value is read before it is replaced, so any positive stored level makes the
            // dialog call below receive true.
            Core.PlayerProfile.Registry.GetNumberValue(ScenarioIndexKey, out wasRateUsCount);
            SetRegistryValue(ScenarioIndexKey, Core.PlayerProfile.Level);

            yield return UserInterface.RateUsDialog.ShowRateUsAndWaitAnswer(wasRateUsCount > 0);

            if (!UserInterface.RateUsDialog.MustShowAgain)
            {
                Finish();
                SetRegistryValue(ScenarioKey, 100);
            }

            EndScenarioStatistic();
            Unlock();
        }
    }
}
