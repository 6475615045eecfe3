/*
 * Movement contract that targets either a Transform or a fixed position. It reports ReachedTarget
 * and ExistsMoveTarget, and lets MoveType be set directly or reset through SetDefaultMoveType.
 */
using UnityEngine;

namespace PWD
{
    public interface IMove
    {
        Vector3 MoveTargetPosition { get; }

        Transform MoveTarget { get; }

        MoveTypes MoveType { get; set; }

        void SetDefaultMoveType();

        void SetCurveControlPoint(Vector3 point);

        void SetMoveTarget(Transform moveTarget);

        void SetMoveTargetPosition(Vector3 moveTargetPosition);

        void RemoveMoveTarget();

        bool ReachedTarget { get; }

        bool ExistsMoveTarget { get; }

        void InstantMotion();
    }
}
