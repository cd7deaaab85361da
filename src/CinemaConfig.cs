/*
 * Runs a portrait settings screen. Each ConfigItem child fades in one after another, and then the
 * saved glass and graphic choices are restored and selected. Once both selections report back,
 * clicks pick an item and unselect the others in its group. Joystick button 0 or Escape saves both
 * choices and loads the next scene in landscape.
 */
using UnityEngine;
using System.Collections;

public class CinemaConfig : MonoBehaviour
{
    public ConfigItem glass_tp, graphic_type;
    /// <summary>
    /// Counts completed Select callbacks; input is handled only when it equals 2.
    /// </summary>
    protected int ready;

    void Awake(){
        Screen.orientation = ScreenOrientation.Portrait;

    }
	void Start () {
        StartCoroutine(FadeIn());
	}
    IEnumerator FadeIn()
    {
        int cc = 0;
        ConfigItem[] lst = GetComponentsInChildren<ConfigItem>();
        // Hides every item first so that the staggered fade-ins start from hidden.
        foreach (ConfigItem i in lst) 
        {
            i.Hide();
        }
        foreach (ConfigItem i in lst)
        {
            i.FadeIn(() =>
                {
                    cc++;
                    
                });
            // Staggers starts by 0.05 s, so ten items begin over 0.45 s.
            yield return new WaitForSeconds(0.05f);
        }
        // Waits on the fade-in callbacks counted in cc before restoring selections.
        while (cc<(lst.Length-1))
        {
            yield return null;
        }

        string gt = PlayerPrefs.GetString("glass_type");
        string gtp = PlayerPrefs.GetString("graphic_type");
        Debug.Log(gt);
        Debug.Log(gtp);
        if (gt != null && gtp != null)
        {
            // A saved name with no matching item leaves the field's existing value in place.
            foreach (ConfigItem i in lst)
            {
                if (gt == i.name)
                {
                    glass_tp = i;
                }
                if (gtp == i.name)
                {
                    graphic_type = i;
                }
            }
        }

        // Each Select callback adds one to ready, so Update starts handling input once both have
        // finished.
        glass_tp.Select(() =>
        {
            ready++;
        });
        graphic_type.Select(() =>
        {
            ready++;
        });

    }

    void Update()
    {
        if (ready != 2)
        { 
            
            return; 
        }
        if (Input.GetMouseButtonDown(0)) 
        {
            Ray mray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(mray, out hit))
            {
                ConfigItem itm = hit.collider.GetComponent<ConfigItem>();
                if (itm)
                {
                    itm.Select(null);
                    int id = itm.group;
                    // Keeps one selection per group by unselecting other selected items that share
                    // the clicked item's group.
                    ConfigItem[] itms = GetComponentsInChildren<ConfigItem>();
                    foreach (ConfigItem i in itms)
                    {
                        if (i.group == id && i.bSelected && i != itm)
                        {
                            i.Unselect(null);
                        }
                    }
                    // Group 1 holds glass choices and group 2 graphic choices; other groups change
                    // neither saved field.
                    if (itm.group == 1)
                    {
                        glass_tp = itm;
                    }
                    if (itm.group == 2)
                    {
                        graphic_type = itm;
                    }
                }
            }
        }


        if ((Input.GetKeyDown(KeyCode.Joystick1Button0))||(Input.GetKeyDown(KeyCode.Escape)))
        {
            Debug.Log("save");
            PlayerPrefs.SetString("glass_type", glass_tp.name);
            PlayerPrefs.SetString("graphic_type", graphic_type.name);
            // Resetting ready makes Update ignore input while the scene loads.
            ready = 0;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Application.LoadLevelAsync(2);
        }

    }


}
