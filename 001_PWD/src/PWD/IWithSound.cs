/*
 * Describes a sound emitter: its audio source, priority, always-play and loop flags, and an enable
 * switch.
 */
using UnityEngine.Serialization;

namespace PWD {
    using UnityEngine;

    public interface IWithSound {
        AudioSource Source { get; }
        int Priority { get; }
        bool PlayAlways { get; }
        bool Looped { get; }

        void SetEnable(bool flag);
    }
}
