/*
 * Plays one set of named effects through the view while the owner's modifiers report Active and
 * another set while they do not, and swaps sets when that flag flips. Each set is spawned once per
 * switch and tracked in its list. The outgoing set is only flagged NeedToDispose, and OnDispose
 * flags whatever is still tracked. OnInit clears both lists without flagging them, so a reused
 * instance spawns afresh.
 */
using System.Collections.Generic;

namespace PWD
{
	public class OnActiveFxSpawner : FxController
	{
		public string[] onActiveFxNames;

		public string[] onDeactiveFxNames;

		private List<FxController> _onActiveFxList;

		private List<FxController> _onDeactiveFxList;

		protected override void OnInit()
		{
			_onActiveFxList = null;
			_onDeactiveFxList = null;
		}

		private void Update()
		{
			if (!(View == null) && View.Owner != null && View.Owner.State != EntityStates.PendingDestroy)
			{
				if (View.Owner.Modifiers.Active)
				{
					// A null list means this set has not been spawned since the last switch. The
					// empty list is created first, so the set counts as spawned even when no names
					// are given or PlayFx returns null.
					if (_onActiveFxList == null)
					{
						_onActiveFxList = new List<FxController>();
						if (onActiveFxNames == null)
						{
							// Returning here skips flagging the other set for this frame; that
							// happens on the next frame, when this list is already non-null.
							return;
						}
						for (int i = 0; i < onActiveFxNames.Length; i++)
						{
							FxController fxController = View.PlayFx(onActiveFxNames[i]);
							if (fxController != null)
							{
								_onActiveFxList.Add(fxController);
							}
						}
					}
					if (_onDeactiveFxList != null)
					{
						for (int j = 0; j < _onDeactiveFxList.Count; j++)
						{
							_onDeactiveFxList[j].NeedToDispose = true;
						}
						_onDeactiveFxList = null;
					}
				}
				else
				{
					if (_onActiveFxList != null)
					{
						for (int k = 0; k < _onActiveFxList.Count; k++)
						{
							_onActiveFxList[k].NeedToDispose = true;
						}
						_onActiveFxList = null;
					}
					if (_onDeactiveFxList == null)
					{
						_onDeactiveFxList = new List<FxController>();
						if (onDeactiveFxNames == null)
						{
							return;
						}
						for (int l = 0; l < onDeactiveFxNames.Length; l++)
						{
							FxController fxController2 = View.PlayFx(onDeactiveFxNames[l]);
							if (fxController2 != null)
							{
								_onDeactiveFxList.Add(fxController2);
							}
						}
					}
				}
			}
		}

		protected override void OnDispose(bool disposed)
		{
			if (!disposed)
			{
				if (_onActiveFxList != null)
				{
					for (int i = 0; i < _onActiveFxList.Count; i++)
					{
						if (_onActiveFxList[i] != null)
						{
							_onActiveFxList[i].NeedToDispose = true;
						}
					}
					_onActiveFxList = null;
				}
				if (_onDeactiveFxList != null)
				{
					for (int j = 0; j < _onDeactiveFxList.Count; j++)
					{
						if (_onDeactiveFxList[j] != null)
						{
							_onDeactiveFxList[j].NeedToDispose = true;
						}
					}
					_onDeactiveFxList = null;
				}
			}
		}
	}
}
