using System.Collections;
using UnityEngine;

namespace PWD
{
  /// <summary>
  /// This object has access to Unity standard coroutine functions
  /// </summary>
  public interface ICoroutineController
  {
    Coroutine DoStartCoroutine(IEnumerator coroutine);

    void DoStopCoroutine(IEnumerator coroutine);
  }
}
