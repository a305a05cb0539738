/*
 * Downloads an address record from a web API as JSON and reports its total_received value through
 * a callback, passing 0 when the download fails.
 */
using LitJson;
using System.Collections;
using UnityEngine;

public class BtcBalance : MonoBehaviour
{
    private string data;
    private JsonData jsonData;

    [SerializeField]
    private string url = "https://api.blockcypher.com/v1/btc/main/addrs/";

    /// <summary>
    /// This must run as a coroutine, because it waits for DownloadJson to finish and then reads the
    /// shared data field that the download filled.
    /// </summary>
    public IEnumerator GetTotalReceivedAsync(string btcAddress, System.Action<int> result)
    {
        yield return StartCoroutine(DownloadJson(btcAddress));
        if(data != null)
        {
            JsonData jsonVal = JsonMapper.ToObject(data);
            result.Invoke((int)jsonVal["total_received"]);
        }
        else
        {
            result.Invoke(0);
        }
    }

    private IEnumerator DownloadJson(string btcAddress)
    {
        WWW www = new WWW(url + btcAddress);
        yield return www;

        if (www.error == null)
        {
            data = www.text;
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
    }
}
