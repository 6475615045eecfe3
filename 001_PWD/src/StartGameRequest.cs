/*
 * Shows the device activity indicator and waits a frame at a time until every loader job in
 * _requests is Done. It then builds the UI and destroys itself a frame later; the object persists
 * across scene loads meanwhile.
 */
using PWD;
using PWD.UserInterface;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BELVANEX.UserInterface;

public class StartGameRequest : MonoBehaviour
{
    private List<ILoaderJob> _requests = new List<ILoaderJob>();

    protected IEnumerator Start()
    {
        DontDestroyOnLoad(gameObject);
        Handheld.StartActivityIndicator();
        
        StartCoroutine(CreateRequests());

        while (!RequestsDone())
        {
            yield return new WaitForEndOfFrame();
        }

        Handheld.StopActivityIndicator();


        Ui.CreateUi();

        Ui.CreateAllComponents();

        yield return new WaitForEndOfFrame();


        Destroy(gameObject);
    }

    protected IEnumerator CreateRequests()
    {
        yield break;
    }

    /// <summary>
    /// An empty list counts as done.
    /// </summary>
    private bool RequestsDone()
    {
        foreach(var request in _requests)
        {
            if(request.State != JobState.Done)
            {
                return false;
            }
        }

        return true;
    }
}
