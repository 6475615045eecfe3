using UnityEngine;

public class TowerMenu : MonoBehaviour
{
}
