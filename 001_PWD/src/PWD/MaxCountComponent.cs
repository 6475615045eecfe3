/*
 * Caps how many entities of one named group exist at once, using a static map from group name to
 * the ordered ids of its members. On start the owner's id is appended, and ids are then dropped
 * from the front until the count fits MaxCount (default 1). Each evicted entity that still exists
 * and is not pending destroy is put into StateForDelete. The owner leaves its group when it
 * reaches StateWhenDelete or is destroyed, whichever comes first, and _inGroup keeps that removal
 * to once.
 */
using System.Collections.Generic;

namespace PWD
{
    public class MaxCountComponentSettings : EntityComponentSettings
    {
        public string GroupName;
        public ModifierGetter MaxCount;
        public EntityStates StateForDelete;
        public EntityStates StateWhenDelete;

        // методы
        public override IEntityComponent Create()
        {
            return new MaxCountComponent(this);
        }
    }

    public class MaxCountComponent : EntityComponent<MaxCountComponentSettings>
    {
        // конструктор
        public MaxCountComponent(MaxCountComponentSettings settings)
            : base(settings)
        {
        }

        // методы
        protected override void OnStart()
        {
            LinkedList<long> collection;
            if (!_groupsDict.TryGetValue(Settings.GroupName, out collection))
            {
                collection = new LinkedList<long>();
                _groupsDict.Add(Settings.GroupName, collection);
            }

            // Default cap is 1 when MaxCount is missing; the cast truncates, so 2.9 gives 2, and a
            // cap of 0 evicts the new owner itself.
            var max = 1;
            if (Settings.MaxCount != null)
            {
                max = (int)Settings.MaxCount.GetValue(Owner.Modifiers);
            }

            // The owner is appended before trimming so it counts toward the cap and is the newest
            // entry.
            collection.AddLast(Owner.Id);
            _inGroup = true;

            // Example: cap 3, group [a,b,c], adding d gives [a,b,c,d]; a is removed and set to
            // StateForDelete.
            while (collection.Count > max)
            {
                var id = collection.First.Value;
                var entity = EntityManager.Instance.GetEntityById(id);
                // Ids of missing or pending-destroy entities are still dropped from the list, just
                // without a state change.
                if (entity != null && entity.State != EntityStates.PendingDestroy)
                {
                    entity.State = Settings.StateForDelete;
                }
                collection.RemoveFirst();
            }
        }
        protected override void OnUpdate(float deltaTime)
        {
            if (Owner.State == Settings.StateWhenDelete)
            {
                if (_inGroup)
                {
                    LinkedList<long> collection;
                    if (_groupsDict.TryGetValue(Settings.GroupName, out collection))
                    {
                        // LinkedList.Remove(value) deletes the first matching id with a linear
                        // search.
                        collection.Remove(Owner.Id);
                    }
                    _inGroup = false;
                }
            }
        }
        protected override void OnDestroy()
        {
            if (_inGroup)
            {
                LinkedList<long> collection;
                if (_groupsDict.TryGetValue(Settings.GroupName, out collection))
                {
                    collection.Remove(Owner.Id);
                }
                _inGroup = false;
            }
        }

        // поля
        private static Dictionary<string, LinkedList<long>> _groupsDict = new Dictionary<string, LinkedList<long>>();
        private bool _inGroup;
    }
}
