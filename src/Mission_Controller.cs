/*
 * Keeps up to five active quest slots in Core.myData.myActiveQuests and mirrors each slot on a
 * QuestGUI_Controller panel through animations. AddMission fills the first empty slot with a
 * random template, the RemoveMission overloads clear slots, and UpdateQuest plays the open or
 * close clip and loads the panel. Start must run first because it caches myData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EasyButtons;
public class Mission_Controller : MonoBehaviour
{
    /// <summary>
    /// Replaced by each instance's Start; Ads_Controller reaches AddMission through it.
    /// </summary>
    public static Mission_Controller init;
    [SerializeField]
    private QuestGUI_Controller[] myQuests;
    [SerializeField]
    private Quest[] questsInList;

    private SaveDataClass myData;

    private void Start()
    {
        init = this;
        myData = Core.myData;
    }


    /// <summary>
    /// Only true starts the animation; false does nothing.
    /// </summary>
    public void Activate(bool value)
    {
        if (value)
            StartCoroutine(ActivateAnimation());
    }

    IEnumerator ActivateAnimation()
    {
        Debug.Log("ActivateAnimation");
        for (int i = 0; i < 5; i++)
        {
            Animation _a = myQuests[i].gameObject.GetComponent<Animation>();
            // Speed 200 makes the crossfade nearly instant. It is reset to 1 after the 0.2 second
            // wait, so later plays in UpdateQuest run at normal speed.
            _a["OpenNewQuest"].speed = 200;
            _a["CloseQuest"].speed = 200;
            if (myData.myActiveQuests[i] == null)
                _a.CrossFade("CloseQuest");
            else
            {
                _a.CrossFade("OpenNewQuest");
                myQuests[i].LoadData(myData.myActiveQuests[i]);
            }
            yield return new WaitForSeconds(.2f);
            _a["OpenNewQuest"].speed = 1f;
            _a["CloseQuest"].speed = 1f;
        }
    }

    [Button]
    public void AddMission()
	{
        // When all five slots are full nothing is added, but the animation still replays.
        for (int i = 0; i < 5; i++)
            if (myData.myActiveQuests[i] == null)
            {
                // The integer Random.Range excludes its upper bound, so the index runs from 0 to
                // Length - 1.
                int _index = Random.Range(0, questsInList.Length);
                Quest _q = questsInList[_index];
                myData.myActiveQuests[i] = _q;
                UpdateQuest(i);
                Debug.Log("Quest: " + _index + " Added");
                break;
            }
        StartCoroutine(ActivateAnimation());
	}

    [Button]
    public void RemoveMission()
    {
        // Scans from slot 4 down, so the highest filled slot is cleared first.
        for (int i = 4; i > -1; i--)
        {
            if (myData.myActiveQuests[i] != null)
            {
                myData.myActiveQuests[i] = null;
                UpdateQuest(i);
                Debug.Log("Quest: " + i + " Removed");
                break;
            }
        }
    }
    public void RemoveMission(int _id)
    {
        // An already empty slot is left alone and plays no animation.
        if (myData.myActiveQuests[_id] != null)
        {
            myData.myActiveQuests[_id] = null;
            UpdateQuest(_id);
            Debug.Log("Quest: " + _id + " Removed");
        }
    }
    public void UpdateQuest(int _n)
    {
        if (myData.myActiveQuests[_n] != null)
        {
            myQuests[_n].gameObject.GetComponent<Animation>().Play("OpenNewQuest");
            myQuests[_n].LoadData(myData.myActiveQuests[_n]);
        }
        else
        {
            myQuests[_n].gameObject.GetComponent<Animation>().Play("CloseQuest");
        }
    }

}
