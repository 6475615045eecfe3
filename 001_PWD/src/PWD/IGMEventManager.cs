/*
 * Manages events derived from BaseGMEvent. UpdateEvents returns an IEnumerator for iteration, and
 * generic getters constrained to BaseGMEvent fetch events by type, index or id. Progression is
 * checked, read and committed separately for each event. AcquireCurrency returns a bool result.
 * The Roll and Text method groups work on RollGMEvent and TextGMEvent, including peeking a random
 * roll with or without premium and tracking whether text events were read.
 */
using static SharedConsts;
using SharedTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PWD
{
  public interface IGMEventManager
  {
    IZoneGMEventManager Zones { get; }
    bool AnimateDrop { get; }

    IEnumerator UpdateEvents();

    void InvalidateCache();

    int GetTotalEventsCount();

    int GetEventsCount<T>()
      where T : BaseGMEvent;

    T GetEvent<T>(int index)
      where T : BaseGMEvent;

    BaseGMEvent FindEvent(Func<BaseGMEvent, bool> findPredicate);

    T GetEventById<T>(int eventId)
      where T : BaseGMEvent;

    IEnumerable<T> GetEvents<T>()
      where T : BaseGMEvent;

    void CheckProgression(BaseGMEvent gmEvent);

    GMEventProgression GetProgression(BaseGMEvent gmEvent);

    void CommitProgressionChanges(BaseGMEvent gmEvent);

    bool AcquireCurrency(
      BaseGMEvent gmEvent,
      int value,
      string source,
      bool useDropDue);

    int RollEventPeekRandom(RollGMEvent rollEvent, bool withPremium);

    void RollEventUpdateTaskProgression(RollGMEvent rollEvent, int rollDropIndex = -1);

    void RollEventTakeTaskReward(RollGMEvent rollEvent, int taskIndex);

    void TextEventSetRead(TextGMEvent textEvent);

    bool TextEventGetRead(TextGMEvent textEvent);

    bool TextEventStartDialogNeedShow();

    void TextEventStartDialogSetShown();

    int TextEventToShowFirst();
  }
}
