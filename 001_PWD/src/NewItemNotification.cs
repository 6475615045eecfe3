using PWD;
using UnityEngine;

/*
   One notification about the first encounter with a new unit in battle: it follows its unit on screen until finished.
 */

public class NewItemNotification : MonoBehaviour
{
    private Transform _target;
    private Camera _uiCamera;
    private Camera _worldCamera;

    public CardType CardType { get; private set; }
    public EntityModifiers Modifiers { get; private set; }

    public void SetInfo(CardType card, Transform target, EntityModifiers modifiers, Camera uiCamera, Camera worldCamera)
    {
        CardType = card;
        Modifiers = modifiers;
        _target = target;
        _uiCamera = uiCamera;
        _worldCamera = worldCamera;
        FollowTarget();
    }

    private void LateUpdate()
    {
        FollowTarget();
    }

    private void FollowTarget()
    {
        if (_target == null || _uiCamera == null || _worldCamera == null)
            return;

        NGUIMath.OverlayPosition(transform, _target.position, _worldCamera, _uiCamera);
    }

    public void Finish()
    {
        Destroy(gameObject);
    }
}
