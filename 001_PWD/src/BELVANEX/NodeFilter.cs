/*
 * Decides whether a node passes a settings-driven filter by running the checks in a fixed order
 * and returning false at the first that fails, so a node counts as a target only if every enabled
 * check passes. Settings are fixed at construction, while the public Ignore set can be assigned or
 * changed by callers at any time, with null meaning no exclusions. The block-range and entity
 * checks query global singletons, so the same node can give different results as game state
 * changes.
 */
using PWD;
namespace BELVANEX
{
    using System.Collections.Generic;
    public class NodeFilter
    {
        NodeFilterSettings _settings;
        public HashSet<Node> Ignore;

        public NodeFilter(NodeFilterSettings settings)
        {
            _settings = settings;
        }

        public bool IsTarget(Node target)
        {

            if (target.InNight && _settings.ForbidNight)
            {
                return false;
            }
            //check contains types
            if (_settings.ContainsTypes != TileTypes.None)
            {
                // Every ContainsTypes flag must be present: with ContainsTypes 0101, a tile of
                // 0111 masks to 0101 and passes, while 0110 masks to 0100 and fails.
                if((target.TileType & _settings.ContainsTypes)!= _settings.ContainsTypes)
                {
                    return false;
                }
            }
            //check any types
            if (_settings.AnyTypes != TileTypes.None)
            {
                // Only one of the AnyTypes flags needs to be present.
                if ((target.TileType & _settings.AnyTypes)==0)
                {
                    return false;
                }
            }
            //check not contains types
            if (_settings.NotContainsTypes != TileTypes.None)
            {
                if ((target.TileType & _settings.NotContainsTypes) != 0)
                {
                    return false;
                }
            }
            //check occupier
            if (_settings.NotOccupied)
            {
                if (target.OccupierType != PathTypes.None)
                {
                    return false;
                }
            }
            else if (_settings.ContinesOccupier != PathTypes.None)
            {
                // Reached only when NotOccupied is false, and it requires every ContinesOccupier
                // flag to be set on the node.
                if ((target.OccupierType & _settings.ContinesOccupier) != _settings.ContinesOccupier)
                {
                    return false;
                }
            }
            //check islock
            if (_settings.IsLockPath!= null && _settings.IsLockPath.Value != target.IsLockPath)
            {
                // A null IsLockPath skips this check, and otherwise the node's lock state must
                // match it exactly.
                return false;
            }
            //check cantspawntotem
            if(_settings.IgnoreCantSpawnTotem)
            {
                // Enabling IgnoreCantSpawnTotem rejects nodes that cannot spawn a totem or whose
                // totem spawning is locked.
                if (target.CantSpawnTotem || target.TotemSpawnLocked)
                {
                    return false;
                }
            }
            if (_settings.NotInBlockRange)
            {
                if (EntityManager.Instance.InBlockRange(target.CenterPosition))
                {
                    return false;
                }
            }
            //check not any entity occupied
            if (_settings.NotAnyEntityOccupied != EntityFlags.None && target.OccupierType != PathTypes.None)
            {
                // Entities are fetched only when the node reports an occupier, and the node is
                // rejected if any of them carries any of the NotAnyEntityOccupied flags.
                Entity[] entities = SpawnManager.Instance.PathManager.GetOccupierEntitiesInNode(target);
                if (entities != null && entities.Length > 0)
                {
                    for (int i = 0; i < entities.Length; i++)
                    {
                        if (entities[i].Modifiers.Flags.Any(_settings.NotAnyEntityOccupied))
                        {
                            return false;
                        }
                    }
                }


            }

            //check ignore list
            if (Ignore != null && Ignore.Contains(target))
            {
                return false;
            }
            return true;
        }
    }

}
