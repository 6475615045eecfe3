/*
 * Unity behaviour whose Start and Update do nothing.
 */
using UnityEngine;
using Settings;

public class StartUp : MonoBehaviour
{
  void Start()
  {
  }

  private void Update()
  {
  }
}
