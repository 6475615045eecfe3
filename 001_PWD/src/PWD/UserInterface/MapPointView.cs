/*
 * Shows a map point's difficulty number and lights one of three difficulty sprites, choosing its
 * sprite name from the session mode and the difficulty.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class MapPointView : MonoBehaviour
    {

        [SerializeField] private UIAtlasedSprite _easy;
        [SerializeField] private UIAtlasedSprite _normal;
        [SerializeField] private UIAtlasedSprite _hard;

        [SerializeField] private GameObject _difficulty;
        [SerializeField] private UILabel _difficultyLabel;

        public void SetPointParams(SessionMode sessionMode, DifficultyMode difficultyMode, int difficultyLevel)
        {
            _difficultyLabel.text = difficultyLevel.ToString();

            _easy.gameObject.SetActive(difficultyMode == DifficultyMode.Easy);
            // DifficultyMode.None uses the normal sprite, matching the default branch below.
            _normal.gameObject.SetActive(difficultyMode == DifficultyMode.Normal || difficultyMode == DifficultyMode.None);
            _hard.gameObject.SetActive(difficultyMode == DifficultyMode.Hard);

            // The name is point_, then a session part, then the difficulty: Raid on Hard gives
            // point_raid_hard_active. Any mode other than Endless or Raid uses rpve.
            string prefix = "point_";
            switch (sessionMode)
            {
                case SessionMode.Endless:
                    prefix += "epve";
                    break;

                case SessionMode.Raid:
                    prefix += "raid";
                    break;

                default:
                    prefix += "rpve";
                    break;
            }

            switch (difficultyMode)
            {
                case DifficultyMode.Easy:
                    _easy.SetSpriteName(prefix + "_easy_active");
                    break;

                case DifficultyMode.Hard:
                    _hard.SetSpriteName(prefix + "_hard_active");
                    break;

                default:
                    _normal.SetSpriteName(prefix + "_normal_active");
                    break;
            }
        }
    }
}
