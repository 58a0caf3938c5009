/*
 * Animates one jump platform: child 1 (Mesa) sinks and child 2 (Spring) flattens while
 * DivElasticity is called, and SwitchingPlatform lifts the whole platform 10 units. Start stores
 * the position, spring scale and Mesa position as a baseline. The tween's completion calls
 * RecordDiv, which replaces that baseline with the raised values. ResumeInitial snaps back to
 * whichever baseline is current.
 */
using UnityEngine;

public class DivPlatform : MonoBehaviour
{

    public bool DivBool = true;
    public int ID;


    float currentPosY;

    Vector3 curseat;

    Transform Mesa;
    Transform Spring;
    Vector3 laserScale;
    Vector3 laserPos;
    Vector3 InitScale;
    Vector3 InitPos;

    public BoxCollider box;
    public BoxCollider ThisBox;

    public int step;
    public int start_pow;
    public int win_rate;

    void Start()
    {
        currentPosY = 0.3f;
        curseat = transform.position;

        Mesa = transform.GetChild(1);
        Spring = transform.GetChild(2);

        InitScale = Spring.localScale;
        laserScale = Spring.localScale;

        InitPos = Mesa.position;
        laserPos = Mesa.position;
    }

    /// <summary>
    /// Meant to be called repeatedly. Each call lowers the target spring y scale by 0.2, stopping
    /// at 0.3; with a starting scale of 1 the target goes 0.8, 0.6, 0.4, then 0.3. Each call also
    /// lowers the target Mesa height by 0.3, stopping at -2. The transforms then move only a
    /// fraction Time.deltaTime*0.2 of the way toward these targets.
    /// </summary>
    public void DivElasticity()
    {
        laserScale.y -= 0.2f;
        laserPos.y -= 0.3f;

        if (laserScale.y < currentPosY)
        {
            laserScale.y = currentPosY;
        }

        if (laserPos.y < -2)
        {
            laserPos.y = -2f;
        }
        Spring.localScale = Vector3.Lerp(Spring.localScale, new Vector3(Spring.localScale.x, laserScale.y, Spring.localScale.z), Time.deltaTime * 0.2f);
        Mesa.position = Vector3.Lerp(Mesa.position, new Vector3(Mesa.position.x, laserPos.y, Mesa.position.z), Time.deltaTime * 0.2f);

    }

    public void Init(int id)
    {
        ID = id;
        transform.name = "编号" + ID;
        box = transform.Find("tiaotai_up_tiaotai").GetComponent<BoxCollider>();
        ThisBox = transform.Find("tiaotai_tanhuang").GetComponent<BoxCollider>();
    }

    public void SwitchingPlatform()
    {
        // Rising 10 units undoes the 10-unit drop CreatDiv gives every platform after the first,
        // but the collider is switched on at once, before the tween ends.
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 10, gameObject.transform.position.z),
          "time", 2f,
          "easeType", iTween.EaseType.linear,
          "oncomplete", "RecordDiv",
          "onCompleteTarget", gameObject

          ));
           
        transform.GetChild(1).GetComponent<BoxCollider>().enabled = true;
    }

    public void ResumeInitial()
    {
        transform.position = curseat;
        Spring.localScale = InitScale;
        Mesa.position = InitPos;
    }

    void RecordDiv()
    {
        curseat = transform.position;

        InitScale = Spring.localScale;
        laserScale = Spring.localScale;

        InitPos = Mesa.position;
        laserPos = Mesa.position;
    }
}
