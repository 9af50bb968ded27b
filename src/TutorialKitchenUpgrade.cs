/*
 * Runs a timed, scripted tutorial for the kitchen upgrade screen once startUGTutorial is called. A
 * chain of coroutines shows hint images, punches buttons with iTween, opens the upgrade panel
 * through MainGameController and steps through rows via KitchenUpgradeController, each coroutine
 * starting the next after its wait. Scrolling and the final pointer motion are driven by flags the
 * coroutines set and Update reads every frame. At the end it writes "false" to two PlayerPrefs
 * keys.
 */
using UnityEngine;
using System.Collections;

public class TutorialKitchenUpgrade : MonoBehaviour {

    public GameObject upgradeBtn;
    public GameObject arrow;
    public GameObject Kitchen_UG_Img;
    public GameObject finger;
    public GameObject pointLast;
    public GameObject content;
    public GameObject textBox;
    bool movePoint;
    bool goingUp;
    bool goingDown;
    /// <summary>
    /// Set and cleared only by the coroutines; while one is true, Update slides the scroll content
    /// and the finger every frame.
    /// </summary>
    bool moveBarUp;
    bool moveBarDown;
    public GameObject[] buttons;
    /// <summary>
    /// Captured in Start and used to snap the list back after scrolling; if the tutorial runs
    /// before Start, the reset goes to the zero vector.
    /// </summary>
    Vector3 contentOrgPos;
    public GameObject allButtonsImg;
    public GameObject[] UGs;
    public GameObject UGBtn;
    public GameObject specialUpgradeBtn;

	// Use this for initialization
	void Start () {
        moveBarDown = false;
        moveBarUp = false;
        goingUp = false;
        goingDown = false;
        movePoint = false;
        contentOrgPos = content.transform.position;
        
	}
	
	// Update is called once per frame
	void Update () {

        // Speeds are per second via deltaTime; the finger moves 104 for every 80 the content
        // moves, 1.3 times as far.
        if (moveBarUp)
        {
            content.transform.position = new Vector3(content.transform.position.x, content.transform.position.y + 80 * Time.deltaTime, content.transform.position.z);
            finger.transform.position = new Vector3(finger.transform.position.x, finger.transform.position.y + 104 * Time.deltaTime, finger.transform.position.z);
        }
        if (moveBarDown)
        {
            content.transform.position = new Vector3(content.transform.position.x, content.transform.position.y - 80 * Time.deltaTime, content.transform.position.z);
            finger.transform.position = new Vector3(finger.transform.position.x, finger.transform.position.y - 104 * Time.deltaTime, finger.transform.position.z);
        }
        if (movePoint)
        {
            // While movePoint is on, the pointer drifts up and right, 150 units up for every 50
            // across per second.
            pointLast.transform.position = new Vector3(pointLast.transform.position.x + 50 * Time.deltaTime, pointLast.transform.position.y + 150 * Time.deltaTime, pointLast.transform.position.z );
        }

	}

    /// <summary>
    /// Public entry point; calling it again before the chain ends starts a second chain alongside
    /// the first.
    /// </summary>
    public void startUGTutorial()
    {
        Debug.LogError("***startUGTutorial***");
        Kitchen_UG_Img.SetActive(true);
        arrow.SetActive(true);
        StartCoroutine(delay());        
    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.3f);
        iTween.PunchPosition(arrow, new Vector3(40, 0, 0), 15.0f);
        StartCoroutine(punchButton());
    }

    IEnumerator punchButton()
    {
        yield return new WaitForSeconds(0.2f);
        iTween.PunchScale(upgradeBtn, new Vector3(1.2f, 1.2f, 0), 2.5f);
        StartCoroutine(openKitchenUpgrade());
    }

    IEnumerator openKitchenUpgrade()
    {
        Debug.LogError("*openKitchenUpgrade*");
        yield return new WaitForSeconds(1.0f);
        arrow.SetActive(false);
        Kitchen_UG_Img.SetActive(false);
        // Needs an active object named GameController; GameObject.Find returns null otherwise and
        // this call throws.
        GameObject.Find("GameController").GetComponent<MainGameController>().UpgradeClickedFromKitchenUGTutorial();
        StartCoroutine(moveScrollBar());
    }

    IEnumerator moveScrollBar()
    {
        Debug.LogError("*moveScrollBar*");
        yield return new WaitForSeconds(0.5f);
        textBox.SetActive(true);
        finger.SetActive(true);
        moveBarUp = true;
        // The wait is fixed from this frame's deltaTime, so it approximates 100 frames: at 60 fps
        // about 1.67 s, in which content climbs about 133 units. The down phase mirrors it, and
        // HighLightBtn resets the position exactly anyway.
        yield return new WaitForSeconds(100*Time.deltaTime);
        moveBarUp = false;
        yield return new WaitForSeconds(40 * Time.deltaTime);
        moveBarDown = true;
        yield return new WaitForSeconds(100 * Time.deltaTime);
        moveBarDown = false;
        StartCoroutine(HighLightBtn());

    }

    IEnumerator HighLightBtn()
    {   
        finger.SetActive(false);
        textBox.SetActive(false);
        content.transform.position = contentOrgPos;
        allButtonsImg.SetActive(true);
        // Punches every button in turn, 0.2 s apart; later steps index buttons 0 to 5 and UGs 0 to
        // 9, so both arrays must be at least that long.
        foreach (GameObject g in buttons)
        {
            yield return new WaitForSeconds(0.2f);
            iTween.PunchScale(g, new Vector3(0.5f, 0.5f, 0), 1.0f);
        }
        content.transform.position = contentOrgPos;
        yield return new WaitForSeconds(2.0f);
        allButtonsImg.SetActive(false);
        yield return new WaitForSeconds(0.3f);


        // Each highlight pairs UGs[i] and buttons[i] with SelectedRow(i + 1), so rows are numbered
        // from 1.
        UGs[0].SetActive(true);
        iTween.PunchScale(buttons[0], new Vector3(0.5f, 0.5f, 0), 1.0f);
        GameObject.Find("KitchenUpgradeController").GetComponent<KitchenUpgradeController>().SelectedRow(1);
        yield return new WaitForSeconds(1.5f);
        UGs[0].SetActive(false);
        yield return new WaitForSeconds(0.3f);


        UGs[1].SetActive(true);
        iTween.PunchScale(buttons[1], new Vector3(0.5f, 0.5f, 0), 1.0f);
        GameObject.Find("KitchenUpgradeController").GetComponent<KitchenUpgradeController>().SelectedRow(2);
        yield return new WaitForSeconds(1.5f);
        UGs[1].SetActive(false);
        yield return new WaitForSeconds(0.3f);
        
        
        UGs[2].SetActive(true);
        iTween.PunchScale(buttons[2], new Vector3(0.5f, 0.5f, 0), 1.0f);
        GameObject.Find("KitchenUpgradeController").GetComponent<KitchenUpgradeController>().SelectedRow(3);
        yield return new WaitForSeconds(1.5f);
        UGs[2].SetActive(false);
        yield return new WaitForSeconds(0.3f);
        
        // Before rows 4, 5 and 6 the content is scrolled up by about 50, 60 and 65 frames' worth,
        // and these scrolls add up until the reset below.
        moveBarUp = true;
        yield return new WaitForSeconds(50 * Time.deltaTime);
        moveBarUp = false;
        yield return new WaitForSeconds(0.3f);
        
        UGs[3].SetActive(true);
        iTween.PunchScale(buttons[3], new Vector3(0.5f, 0.5f, 0), 1.0f);
        GameObject.Find("KitchenUpgradeController").GetComponent<KitchenUpgradeController>().SelectedRow(4);
        yield return new WaitForSeconds(1.5f);
        UGs[3].SetActive(false);
        yield return new WaitForSeconds(0.3f);

        moveBarUp = true;
        yield return new WaitForSeconds(60 * Time.deltaTime);
        moveBarUp = false;
        yield return new WaitForSeconds(0.3f);
        
        UGs[4].SetActive(true);
        iTween.PunchScale(buttons[4], new Vector3(0.5f, 0.5f, 0), 1.0f);
        GameObject.Find("KitchenUpgradeController").GetComponent<KitchenUpgradeController>().SelectedRow(5);
        yield return new WaitForSeconds(1.5f);
        UGs[4].SetActive(false);
        yield return new WaitForSeconds(0.3f);

        moveBarUp = true;
        yield return new WaitForSeconds(65 * Time.deltaTime);
        moveBarUp = false;
        yield return new WaitForSeconds(0.3f);

        UGs[5].SetActive(true);
        iTween.PunchScale(buttons[5], new Vector3(0.5f, 0.5f, 0), 1.0f);
        GameObject.Find("KitchenUpgradeController").GetComponent<KitchenUpgradeController>().SelectedRow(6);
        yield return new WaitForSeconds(1.2f);
        UGs[5].SetActive(false);
        yield return new WaitForSeconds(0.4f);

        // Restores the list position and row 1 selection before pointing at the upgrade and
        // special upgrade buttons.
        content.transform.position = contentOrgPos;
        GameObject.Find("KitchenUpgradeController").GetComponent<KitchenUpgradeController>().SelectedRow(1);
        
        yield return new WaitForSeconds(0.5f);

        UGs[6].SetActive(true);
        iTween.PunchScale(UGBtn, new Vector3(0.5f, 0.5f, 0), 1.0f);
        
        yield return new WaitForSeconds(1.0f);
        UGs[6].SetActive(false);
        yield return new WaitForSeconds(0.3f);

        UGs[7].SetActive(true);
        iTween.PunchScale(specialUpgradeBtn, new Vector3(0.5f, 0.5f, 0), 1.0f);
        yield return new WaitForSeconds(1.0f);
        UGs[7].SetActive(false);
        yield return new WaitForSeconds(0.5f);

        pointLast.SetActive(true);
        UGs[8].SetActive(true);
        yield return new WaitForSeconds(1.0f);
        UGs[8].SetActive(false);
        movePoint = true;
        // Transform.Rotate is relative, so this adds the current Euler angles, plus 10 degrees on
        // z, to the existing rotation once before the drift starts.
        pointLast.transform.Rotate(pointLast.transform.eulerAngles.x, pointLast.transform.eulerAngles.y, pointLast.transform.eulerAngles.z + 10.0f);
        yield return new WaitForSeconds(100 * Time.deltaTime);
        movePoint = false;
        UGs[9].SetActive(true);
        yield return new WaitForSeconds(1.5f);
        UGs[9].SetActive(false);
        pointLast.SetActive(false);
        // Stores the string "false", not a bool, under both keys, so readers must compare strings.
        PlayerPrefs.SetString("UGTutorialEnabled", "false");
        PlayerPrefs.SetString("kitchenUGTut", "false");
    }
}
