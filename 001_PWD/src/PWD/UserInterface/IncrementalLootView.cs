/*
 * Shows two rows of loot-box rewards, basic and boost, each with three containers in the order
 * main, current, next. Awake puts one slot view into each container in list order and gives it
 * placeholder data that later calls overwrite. Each row's overloads choose one of three layouts:
 * everything hidden, one main reward, or a current reward with an arrow pointing to a darkened
 * next reward. A click on any box raises OnLootBoxInfoEvent with that box's id.
 */
using System;
using System.Collections.Generic;
using Data.LootBox;
using UnityEngine;

namespace PWD.UserInterface
{
    public class IncrementalLootView : CommonView
    {
        /// <summary>
        /// These are positions in both the container lists and the view lists. The two line up one
        /// to one because Awake creates views in container order, so each container list needs at
        /// least three entries.
        /// </summary>
        private const int MainRewardIndex = 0;
        private const int CurrentRewardIndex = 1;
        private const int NextRewardIndex = 2;

        public event Action<string> OnLootBoxInfoEvent;

        [SerializeField]
        protected LootBoxSlotView lootBoxTemplate;
        [Space]
        [SerializeField]
        protected List<Transform> basicRewardContainers;
        [SerializeField]
        protected List<Transform> boostRewardContainers;
        [Space]
        [SerializeField]
        protected GameObject basicArrowObj;
        [SerializeField]
        protected UILabel basicArrowLabel;
        [SerializeField]
        protected GameObject boostArrowObj;
        [SerializeField]
        protected UILabel boostArrowLabel;
        [Space]
        [SerializeField]
        protected GameObject continueMessage;

        private readonly List<LootBoxSlotView> _basicRewardViews = new List<LootBoxSlotView>();
        private readonly List<LootBoxSlotView> _boostRewardViews = new List<LootBoxSlotView>();

        private void Awake()
        {
            // Placeholder id and amount shown in every slot until a SetBasicReward or
            // SetBoostReward overload writes real data.
            string lootBoxId = "lootbox_epic";

            foreach (Transform basicContainer in basicRewardContainers)
            {
                LootBoxSlotView lootBoxView = Instantiate(lootBoxTemplate, basicContainer, false);
                lootBoxView.OnClickEvent += OnLootBoxClickHandler;
                lootBoxView.SetLootBox(lootBoxId, 2);
                lootBoxView.SetIconTexture(lootBoxId.GetTextureId());
                _basicRewardViews.Add(lootBoxView);
            }

            foreach (Transform boostContainer in boostRewardContainers)
            {
                LootBoxSlotView lootBoxView = Instantiate(lootBoxTemplate, boostContainer, false);
                lootBoxView.OnClickEvent += OnLootBoxClickHandler;
                lootBoxView.SetLootBox(lootBoxId, 2);
                lootBoxView.SetIconTexture(lootBoxId.GetTextureId());
                _boostRewardViews.Add(lootBoxView);
            }
        }

        /// <summary>
        /// Hides the whole basic row, including the arrow. The slot views keep their last data.
        /// </summary>
        public void SetBasicReward()
        {
            basicRewardContainers[MainRewardIndex].gameObject.SetActive(false);
            basicRewardContainers[CurrentRewardIndex].gameObject.SetActive(false);
            basicRewardContainers[NextRewardIndex].gameObject.SetActive(false);
            basicArrowObj.SetActive(false);
        }

        /// <summary>
        /// Single-reward layout: only the main slot is shown, always at full tint, and there is no
        /// arrow.
        /// </summary>
        public void SetBasicReward(string id, int amount)
        {
            basicRewardContainers[MainRewardIndex].gameObject.SetActive(true);
            basicRewardContainers[CurrentRewardIndex].gameObject.SetActive(false);
            basicRewardContainers[NextRewardIndex].gameObject.SetActive(false);

            LootBoxSlotView reward = _basicRewardViews[MainRewardIndex];
            reward.SetLootBox(id, amount);
            reward.SetIconTexture(id.GetTextureId());
            reward.gameObject.DarkenTint(false);
            basicArrowObj.SetActive(false);
        }

        /// <summary>
        /// Two-step layout: the current reward at full tint, then an arrow, then the next reward
        /// darkened. For example, battles = 3 fills the arrow label from "reward_next_challenge"
        /// with 3, while battles = 0 or less leaves the label empty.
        /// </summary>
        public void SetBasicReward(string idCurrent, int amountCurrent, string idNext, int amountNext, int battles)
        {
            basicRewardContainers[MainRewardIndex].gameObject.SetActive(false);
            basicRewardContainers[CurrentRewardIndex].gameObject.SetActive(true);
            basicRewardContainers[NextRewardIndex].gameObject.SetActive(true);

            LootBoxSlotView curReward = _basicRewardViews[CurrentRewardIndex];
            curReward.SetLootBox(idCurrent, amountCurrent);
            curReward.SetIconTexture(idCurrent.GetTextureId());

            LootBoxSlotView nextReward = _basicRewardViews[NextRewardIndex];
            nextReward.SetLootBox(idNext, amountNext);
            nextReward.SetIconTexture(idNext.GetTextureId());

            curReward.gameObject.DarkenTint(false);
            nextReward.gameObject.DarkenTint(true);
            basicArrowObj.SetActive(true);
            // The arrow object is shown even when its label is empty.
            basicArrowLabel.text = battles > 0
                ? TextManager.ParseAndFormat("reward_next_challenge", battles)
                : String.Empty;
        }

        /// <summary>
        /// Hides the whole boost row, including its arrow. The slot views keep their last data.
        /// </summary>
        public void SetBoostReward()
        {
            boostRewardContainers[MainRewardIndex].gameObject.SetActive(false);
            boostRewardContainers[CurrentRewardIndex].gameObject.SetActive(false);
            boostRewardContainers[NextRewardIndex].gameObject.SetActive(false);
            boostArrowObj.SetActive(false);
        }

        /// <summary>
        /// The reward is darkened when isMain is false and shown at full tint when it is true.
        /// </summary>
        public void SetBoostReward(string id, int amount, bool isMain)
        {
            boostRewardContainers[MainRewardIndex].gameObject.SetActive(true);
            boostRewardContainers[CurrentRewardIndex].gameObject.SetActive(false);
            boostRewardContainers[NextRewardIndex].gameObject.SetActive(false);

            LootBoxSlotView reward = _boostRewardViews[MainRewardIndex];
            reward.SetLootBox(id, amount);
            reward.SetIconTexture(id.GetTextureId());
            reward.gameObject.DarkenTint(!isMain);
            boostArrowObj.SetActive(false);
        }

        /// <summary>
        /// Same layout as the basic two-step version, except the current boost reward is also
        /// darkened when isMain is false. The next reward is always darkened.
        /// </summary>
        public void SetBoostReward(string idCurrent, int amountCurrent, string idNext, int amountNext, int battles,
            bool isMain)
        {
            boostRewardContainers[MainRewardIndex].gameObject.SetActive(false);
            boostRewardContainers[CurrentRewardIndex].gameObject.SetActive(true);
            boostRewardContainers[NextRewardIndex].gameObject.SetActive(true);

            LootBoxSlotView curReward = _boostRewardViews[CurrentRewardIndex];
            curReward.SetLootBox(idCurrent, amountCurrent);
            curReward.SetIconTexture(idCurrent.GetTextureId());

            LootBoxSlotView nextReward = _boostRewardViews[NextRewardIndex];
            nextReward.SetLootBox(idNext, amountNext);
            nextReward.SetIconTexture(idNext.GetTextureId());

            curReward.gameObject.DarkenTint(!isMain);
            nextReward.gameObject.DarkenTint(true);
            boostArrowObj.SetActive(true);
            boostArrowLabel.text = battles > 0
                ? TextManager.ParseAndFormat("reward_next_challenge", battles)
                : String.Empty;
        }

        /// <summary>
        /// Reports only the clicked box's id, so listeners cannot tell which row or position was
        /// clicked.
        /// </summary>
        private void OnLootBoxClickHandler(LootBoxSlotView sender)
        {
            this.InvokeInputEvent(OnLootBoxInfoEvent, sender.LootBoxId);
        }
    }
}
