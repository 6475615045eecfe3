using UnityEngine;

public class BuildTowerCard : MonoBehaviour
{
}
