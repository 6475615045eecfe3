/*
 * Buff that also ends when its owner reaches EndNode, assigned from outside; base timed and death
 * rules run first.
 */
namespace PWD
{
    public class AbilityPathBuff : AbilityBuff
    {
        public Node EndNode;
        
        public AbilityPathBuff(AbilitySettings settings, Entity caster) : base(settings, caster)
        {
        }

        protected override void OnUpdate(float deltaTime)
        {
            if (Owner.CurrentNode == EndNode)
                Owner.RemoveAbility(this);
        }
    }
}
