/*
 * Answers, by string id, whether content is unlocked and what weight a card has.
 */
namespace PWD {
	public interface IPlayerProfileContentUnlockTable {
		bool IsUnlocked(string id);
		float GetCardWeight(string id);
	}
}
