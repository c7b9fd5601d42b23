/*
 * Reports a raise of a numbered web counter by POSTing to a counter URL and logging either the
 * error or the response text.
 */
using System.Collections;
using UnityEngine;

public class WebCounters : MonoBehaviour
{

    public static WebCounters singleton = null;

    void Awake()
    {
        // The last instance to wake becomes the shared singleton.
        singleton = this;
    }

    IEnumerator _Add(int id)
    {
        WWWForm form = new WWWForm();
        // The placeholder field keeps the form non-empty, so WWW sends it as a POST.
        form.AddField("dummy", "dummy");

        string url = "http://www.clay-studio.example/counters/raise/counter/" + id.ToString() + "/key/COUNTER_KEY";

        WWW www = new WWW(url, form);
        yield return www;
        if (www.error != null)
        {
            print(www.error);
        }
        else
        {
            print(www.text);
        }
    }

}
