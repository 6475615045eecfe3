/*
 * Lists fx names for entity view events; the array fields allow several fx per event, and
 * OverrideFx pairs a modifier type with an fx name.
 */
using System;

namespace PWD
{
    public class EntityViewFxs
    {
        public string[] OnCinematicFxs;
        public string[] OnSpawnFxs;
        public string[] OnDeadFxs;
        public string ResurectableDeadFx;

        public string ShooterFx;
        public string[] OnShootFxs;
        public string AltShooterFx;
        public string[] OnAltShootFxs;

        public string[] OnCastFxs;
        public string[] OnTargetHitFxs;
        public string[] OnDoFxs;
        public string[] OnSplashFxs;

        public Tuple<ModifierTypes, string>[] OverrideFx;
    }
}
