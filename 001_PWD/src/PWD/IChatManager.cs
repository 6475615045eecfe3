/*
 * Chat contract in which SetConfig and SetChannel configure the chat, and SendMessage and
 * SendAnnounce post to it. UpdateMessages returns an IEnumerator, so it runs by iteration such as
 * a Unity coroutine. UpdateRequired and ForceUpdate work alongside it, and OnMessagesUpdated lets
 * listeners react to changes in the MessageHistory queue.
 */
using static SharedConsts;
using SharedTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PWD
{
  public interface IChatManager
  {
    bool Active { get; }

    /// <summary>
    /// Write-only, so callers can set this flag but cannot read it back.
    /// </summary>
    bool FastUpdate { set; }

    Queue<ChatMessage> MessageHistory { get; }

    void ForceUpdate();

    bool UpdateRequired();

    IEnumerator UpdateMessages();

    event Action OnMessagesUpdated;

    void SetConfig(ChatConfig config);

    void SetChannel(string channel);

    void SendMessage(string message);

    void SendAnnounce(
      ChatAnnounceOperation operation,
      string strParam,
      int intParam,
      bool isRune);
  }
}
