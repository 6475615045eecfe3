using UnityEngine;

public class BuildTowerMenu : MonoBehaviour
{
}
