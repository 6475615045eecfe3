/*
 * Holds a fixed set of small card views, one per container, created up front. The controller
 * decides how many are visible and fills them, and clicks are forwarded as events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace PWD.UserInterface
{
	public class SimpleLootWindowView : CommonView
	{
		[SerializeField] protected SmallCardView cardTemplate;
		[SerializeField] protected List<Transform> cardContainers;
		private readonly List<SmallCardView> _views = new List<SmallCardView>();


		#region Defining

		public event Action<SmallCardView, ICardInstance> OnPreviewEvent;
		public event Action<CommonView> OnCloseEvent;


		#endregion


		#region Initializing

		private void Awake()
		{
			// _views ends up with exactly one view per container, in the same order, which
			// SetCardsCount relies on when it indexes both lists together.
			foreach (Transform container in this.cardContainers)
			{
				// Объект создаётся в Awake, 
				// так что выключать объект нужно в контроллере  
				// во избежании вызова Awake ранее установки контекста
				SmallCardView item = Instantiate(this.cardTemplate, container, false);
				item.OnClick = OnCardClickHandler;
				item.ShowChance(false);
				this._views.Add(item);
			}
		}

		#endregion
		
		#region Implementing

		/// <summary>
		/// Shows the first count containers and clears every view, so old cards never linger. A
		/// count above the number of containers shows all of them, and zero hides all.
		/// </summary>
		public void SetCardsCount(int count)
		{
			for (int i = 0; i < this.cardContainers.Count; i++)
			{
				cardContainers[i].gameObject.SetActive(i < count);
				this._views[i].Clear();
			}
		}

		public void SetCard(int index, ICardInstance cardInstance)
		{
			// Indexes beyond the created views are ignored.
			if (index >= _views.Count)
				return;

			SmallCardView view = this._views[index];
			view.SetCardType(cardInstance, SmallCardView.Mode.SkipShopAnimation);
		}

		#endregion


		#region Handlers

		private void OnCardClickHandler(SmallCardView cardView)
		{
			// Forwards the click together with the card the view holds.
			InvokeInputEvent(this.OnPreviewEvent, cardView, cardView.CardInstance);
		}

		public void OnCloseClickHandler()
		{
			InvokeInputEvent(this.OnCloseEvent, this);
		}

		#endregion
	}
}
