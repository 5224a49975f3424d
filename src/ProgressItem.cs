/*
 * Counts down a job from a saved start time and fills an Image while showing the rest as h:mm:ss
 * text. startTime, TotalTime and urlComplete must be set before Init. At zero, Complete puts a
 * button with the urlComplete sprite beside this object and destroys the timer. Pressing the
 * button sends ClickComplete to the owning CellCtrl.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System;
public class ProgressItem : MonoBehaviour {
    public Image progress;
    public Text txtTime;
    public bool isShowText;
    public DateTime TimeStart;
    private float currentTime;
    internal string startTime;
    internal float TotalTime=1;
    internal string urlComplete;
    private float value;
 

	// Use this for initialization
    
    internal void Init()
    {
        isShowText = true;
        TimeSpan timeElapsed = DateTime.UtcNow - DateTime.Parse(startTime);
        // Elapsed time is cut to whole seconds: with TotalTime 90 and 30.7 s elapsed, 60 remain.
        currentTime = TotalTime - (int)timeElapsed.TotalSeconds;
        // A remaining time of exactly 0 still starts ticking, and the first tick completes.
        if (currentTime < 0)
            Complete();
        else
            InvokeRepeating("LoadTime", 0, 1);
    }
    internal float getCountDown()
    {
        return currentTime;
    }
    internal void setCountDown()
    {
        currentTime = 0f;
    }

    private void LoadTime()
    {
        if (currentTime >= 1)
        {
            // The text uses h:mm:ss, so 3725 seconds shows as 1:02:05.
            txtTime.text = string.Format("{0:h\\:mm\\:ss}", TimeSpan.FromSeconds(currentTime));
            value = 1 - currentTime / TotalTime;
            progress.fillAmount = value;
            currentTime--;
        }
        else
        {
            currentTime = 0;
            CancelInvoke("LoadTime");
            Complete();
           
        }
    }

    private void Complete()
    {
        // The owning CellCtrl is either the direct parent or the grandparent.
        GameObject parent=transform.parent.GetComponent<CellCtrl>()?transform.parent.gameObject:transform.parent.parent.gameObject;
        CellCtrl infoLogic = parent.GetComponent<CellCtrl>();
        
        infoLogic.complete = true;
        GameObject _obj = Resources.Load<GameObject>("Prefabs/complete");
        _obj.GetComponent<RectTransform>().pivot = new Vector2(0.5f, -1.5f);
        _obj.GetComponent<Image>().sprite = Resources.Load<Sprite>(urlComplete);
        GameObject go = ICTools.AddChild(transform.parent.gameObject, _obj);
        go.transform.localPosition = transform.localPosition;
        go.GetComponent<Button>().onClick.AddListener(()=>
        {
            infoLogic.SendMessage("ClickComplete",go,SendMessageOptions.DontRequireReceiver);
            // The button is destroyed only when it sits directly under a CellCtrl; otherwise it
            // stays for ClickComplete to hide.
            if (go.transform.parent.GetComponent<CellCtrl>())
                Destroy(go);
        });
        Destroy(gameObject);
    }

   


	
}
