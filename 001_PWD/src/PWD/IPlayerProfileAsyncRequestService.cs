/*
 * Commits profile changes immediately or within a given number of seconds, exposes a synced real
 * time, and requests player info by id and token.
 */
using SharedTypes;
using System;
using UnityEngine;

namespace PWD
{
    public interface IPlayerProfileAsyncRequestService
    {
        void Commit();

        void CommitNoLaterThan(int seconds);

        DateTime SyncedRealTime { get; }

        void GetActualPlayerInfo(uint playerId, int token);
    }
}
