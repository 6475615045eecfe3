/*
 * Creates a notification for each entity whose card the player has not seen yet, or that is an
 * event, and lays the notifications out on the events grid. FillCreeps and FillEntities both turn
 * their entities into parallel arrays of settings, transforms and modifiers. They pass these
 * arrays to FillNewItemNotifications, which refreshes the camera references before creating
 * anything. The shared list holds every live notification and allows at most one per card id.
 * HideNewItemNotificator finishes the notifications for one card, and OnDisable finishes all of
 * them.
 */
using PWD;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using PWD.UserInterface;

/*
   Shows animated notifications about the first encounter with new unit in battle, card or event.
 */

public class NewItemNotifications : UIControllerSubordinate<SessionUiController>
{

    [SerializeField] private NewItemNotification _newItemNotification;
    [SerializeField] public UIGrid eventsGrid;
    private readonly List<NewItemNotification> _newItemNotifications = new List<NewItemNotification>();
    private Camera _worldCamera;
    private Camera _uiCamera;
    
    /// <summary>
    /// Hides new unit notification
    /// </summary>
    /// <param name="card">Card to hide notification of</param>
    public void HideNewItemNotificator(CardType card)
    {
        // Event cards return here, so viewing an event card never closes its notification; only
        // OnDisable does.
        if(card is EventCardType || _newItemNotifications == null || _newItemNotifications.Count == 0) return;
        // This Where query is lazy, so the RemoveAll below must run after the loop, or the query
        // would find nothing to finish.
        var notificationsToHide = _newItemNotifications.Where(notification => notification.CardType.Id == card.Id);
        foreach (var notification in notificationsToHide)
        {
            notification.Finish();
        }

        _newItemNotifications.RemoveAll(notification => notification.CardType.Id == card.Id);
        // This fires whenever the list is non-empty, even if no notification matched the card id.
        Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.CompletedInfoInBattle);
    }
	   
    private void CreateNewItemNotification(CardType card, Transform target, EntityModifiers entityModifiers)
    {
        var notification = Instantiate(_newItemNotification);
        // Both cameras must already be set, which is why FillNewItemNotifications calls SetCameras
        // first.
        notification.SetInfo(card, target, entityModifiers, _uiCamera, _worldCamera);
        _newItemNotifications.Add(notification);
    }

    private void OnDisable()
    {
        if (_newItemNotifications == null || _newItemNotifications.Count == 0) return;
        foreach (var notification in _newItemNotifications)
        {
            notification.Finish();
        }
        _newItemNotifications.Clear();
    }

    private void SetCameras()
    {
        if (Core.SessionManager != null)
        {
            _worldCamera = Core.SessionManager.SessionCamera;
        }
        // Takes the first Camera found on this object or its parents.
        _uiCamera = gameObject.GetComponentInParent<Camera>();
    }

    /// <summary>
    /// Fill notifications from creep settings
    /// </summary>
    /// <param name="entities">Entities to check</param>
    public void FillCreeps(List<EntityPreview> entities)
    {
        // The three arrays share indices with entities, so index i in each array describes the
        // same preview.
        var settings = entities.Select((preview, i) => preview.Settings).ToArray();
        var transforms = entities.Select((preview, i) => preview.transform).ToArray();
        var modifiers = entities.Select((preview, i) => preview.Modifiers).ToArray();
        FillNewItemNotifications(settings, transforms, modifiers);
    }
    
    /// <summary>
    /// Fill notifications from entity settings
    /// </summary>
    public void FillEntities()
    {
        var entities = EntityManager.Instance.GetAllForNotification();
        // Converts to an array once so the three Selects below do not enumerate the source three
        // times.
        var entityList = entities as Entity[] ?? entities.ToArray();
        FillNewItemNotifications(entityList.Select(entity => entity.Settings).ToArray(), entityList.Select(entity => entity.View.MainTransform).ToArray(), entityList.Select(enitity => enitity.Modifiers).ToArray());
        eventsGrid.Reposition();
    }

    
    /// <summary>
    /// Fill new item notifications
    /// </summary>
    /// <param name="settings">Entity settings from it to create</param>
    /// <param name="transforms">Transforms to plays animation from</param>
    /// <param name="modifiers">Modifiers of the entities</param>
    private void FillNewItemNotifications(EntitySettings[] settings, Transform[] transforms,
        EntityModifiers[] modifiers)
    {
        SetCameras();
        bool shouldTriggerTutorial = false;
        for (var i = 0; i < settings.Length; i++)
        {
            var setting = settings[i];
            // Skips entities that are already known, have an empty key, or lack the HasCard flag.
            if (setting.AlreadyKnown || string.IsNullOrEmpty(setting.Key) ||
                (setting.Flags & EntityFlags.HasCard) != EntityFlags.HasCard) continue;
            var card = SettingsStorage.GetCardType(setting.Key);
            // Each creation adds to the list immediately, so this check also drops repeats within
            // the same batch; two entities with card id 7 yield one notification.
            if (card == null || _newItemNotifications.Any(notification => notification.CardType.Id == card.Id))
            {
                continue;
            }
            
            // Events are shown even when their card was seen before, unless a notification for
            // that card is already live.
            if (!Core.PlayerProfile.Registry.IsCardSeen(card.Id) || setting.Flags.Is(EntityFlags.Event))
            {
                // Modifiers may be null or shorter than settings, in which case null is passed;
                // transforms has no such check and needs an entry for every setting.
                if (modifiers != null && i < modifiers.Length)
                {
                    CreateNewItemNotification(card, transforms[i], modifiers[i]);
                }

                else
                {
                    CreateNewItemNotification(card, transforms[i], null);
                }
                shouldTriggerTutorial = true;
            }
        }
        // Fires the tutorial trigger once per batch, however many notifications were created.
        if (shouldTriggerTutorial)
        {
            Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.InfoInBattle);            
        }
        eventsGrid.Reposition();
    }
    
}
