/*
 * The members a radial menu view provides: pivot, animation, activation, items.
 */
using PWD;
using UnityEngine;

public interface IRadialMenuPresentation
{
    GameObject Pivot { get; }

    Animation Anim { get; }

    void Activate(Node node);

    void Deactivate();

    GameObject GetItem(int index);
}
