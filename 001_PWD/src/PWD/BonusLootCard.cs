namespace PWD
{
    public class BonusLootCard
    {
        public ICardInstance Card;
        public int MinigameValue;
    }
}
