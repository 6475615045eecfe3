/*
 * Enforces per-period limits and a cooldown on rewarded videos: up to 5 booster videos with a
 * cooldown between them, and up to 10 each of shard and node-activation videos. The counters live
 * in PlayerProfileRewardedVideoData, and InternalUpdate resets all of them once the next 4:00
 * local time has passed, storing that time as UTC. SetData must be called before any other member,
 * because they all read _data. Each change requests a deferred local save from the common profile.
 */
using System;
using System.Collections.Generic;

namespace PWD
{
    public class RewardedVideoManager
    {
        private IPlayerProfileCommon _common;
        private PlayerProfileRewardedVideoData _data;
        /// <summary>
        /// Set when InternalUpdate sees that the booster cooldown has expired; GivenBooster clears
        /// it so the notice can be raised again after the next cooldown.
        /// </summary>
        private bool _newBoosterVideo;

        public bool ShowNewBoosterVideo;

        public RewardedVideoManager(IPlayerProfileCommon common)
        {
            _common = common;
        }

        public DateTime NextVideoBooster
        {
            get { return _data.NextVideoBooster; }
        }

        public void SetData(PlayerProfileRewardedVideoData data)
        {
           _data = data;
            if (_data.ObtainedShards == null)
                _data.ObtainedShards = new List<string>();
        }

        public bool CanGetVideoBooster()
        {
            return (_data.NextVideoBooster <= _common.CurrentTime) && (_data.WatchedBoosterVideoCount < 5);
        }

        public void GivenBooster()
        {
            _newBoosterVideo = false;

            _data.WatchedBoosterVideoCount++;

            // After the fifth booster, the next one waits until the daily refresh instead of the
            // cooldown, unless it is already set later than that.
            if (_data.WatchedBoosterVideoCount >= 5)
            {
                if (_data.NextVideoBooster < _data.NextWatchedVideoRefresh)
                    _data.NextVideoBooster = _data.NextWatchedVideoRefresh;
            }
            else
            {
                _data.NextVideoBooster = _common.CurrentTime + ConstantData.VideoBoosterCooldown;
            }

            _common.SaveLocalDeferred();
        }

        public void ShardObtained(string key)
        {
            // A shard key already in the list is ignored, so it is counted at most once per
            // period.
            if (!_data.ObtainedShards.Contains(key))
            {
                _data.ObtainedShards.Add(key);
                _data.WatchedShardVideoCount++;
                _common.SaveLocalDeferred();
            }
        }

        public bool IsShardObtained(string key)
        {
            return _data.ObtainedShards.Contains(key);
        }

        public bool IsShardsLimitReached()
        {
            return _data.WatchedShardVideoCount >= 10;
        }

        public void NodeActivated()
        {
            _data.WatchedActivateNodeVideoCount++;
            _common.SaveLocalDeferred();
        }

        public bool IsNodeActivationLimitReached()
        {
            return _data.WatchedActivateNodeVideoCount >= 10;
        }

        public void InternalUpdate(DateTime currentTime)
        {
            if (currentTime >= _data.NextWatchedVideoRefresh)
            {
                // Copy time from CurrentTime. Local->UTC->Local to avoid rollover by timezone changes
                DateTime dateTime = _common.CurrentTime.ToLocalTime();

                // If the local time is 10:00, today at 04:00 is not later than now, so the refresh
                // moves to tomorrow at 04:00. At 03:00 it stays at today's 04:00.
                _data.NextWatchedVideoRefresh = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 4, 0, 0, DateTimeKind.Local);
                if (_data.NextWatchedVideoRefresh <= dateTime)
                {
                    _data.NextWatchedVideoRefresh = _data.NextWatchedVideoRefresh.AddDays(1);
                }

                _data.NextWatchedVideoRefresh = _data.NextWatchedVideoRefresh.ToUniversalTime(); 

                _data.WatchedShardVideoCount = 0;
                _data.WatchedBoosterVideoCount = 0;
                _data.WatchedActivateNodeVideoCount = 0;
                if(_data.ObtainedShards != null)
                    _data.ObtainedShards.Clear();

                _common.SaveLocalDeferred();
            }

            // ShowNewBoosterVideo is never cleared in this class, so UpdateShop is called only
            // when the flag first turns true.
            if(!_newBoosterVideo && currentTime > _data.NextVideoBooster)
            {
                _newBoosterVideo = true;
                if (!ShowNewBoosterVideo)
                {
                    ShowNewBoosterVideo = true;
                    if (_common.ChangeListener != null)
                        _common.ChangeListener.UpdateShop();
                }
            }
        }
    }
}
