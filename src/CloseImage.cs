using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hides the skill icons. Each method hides only its own image.
/// </summary>
public class CloseImage : MonoBehaviour
{
    public Image Skill_MissImage;
    public Image Skill_LaserImage;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void CloseMissImage()
    {
        Skill_MissImage.gameObject.SetActive(false);
    }
    public void CloseLaserImage()
    {
        Skill_LaserImage.gameObject.SetActive(false);
    }
}
