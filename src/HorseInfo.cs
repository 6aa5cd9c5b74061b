/*
 * Fills in and exposes the widgets of a horse info panel. Awake picks the root of the child
 * widgets, and setHorseName writes the class sprite, capacity icon and name label into it. Most
 * getters search under that root by child name, but the two gauge getters search this object's own
 * transform. setHorseName also shows or hides the ability icon and moves the capacity icon to
 * match.
 */
using UnityEngine;

public class HorseInfo : MonoBehaviour
{
  [SerializeField]
  private GameObject abilityIconObj;

  Transform uiRoot;

  void Awake()
	{
    // Done in Awake so uiRoot is set before any getter or setHorseName runs. If "titleinfo" is
    // missing, "UIImages2" is used instead.
    uiRoot = transform.Find ("titleinfo");
    if (uiRoot == null) {
      uiRoot = transform.Find("UIImages2");
    }
	}

  void Start()
	{

	}

  void Update()
	{
	}

  public void setHorseName(HorseBase.STATUS status)
	{
    string spriteName = UtilityProject.getClassSpriteName(status);
    GameObject spr = uiRoot.Find ("Sprite (HorseClass)").gameObject;
    NGUISupport.changeSpriteImage(spr, spriteName);

    string iconName = UtilityProject.getRankSpriteName (status.rankCapacity);
    // The capacity sprite name is the rank sprite name with "Icon" appended.
    iconName += "Icon";
    GameObject sprCapacity = uiRoot.Find("Sprite (Capacity)").gameObject;
    NGUISupport.changeSpriteImage(sprCapacity, iconName);

    GameObject namelbl = uiRoot.Find ("Label(HorseName)").gameObject;
		UILabel lbl = namelbl.GetComponent<UILabel>();
		int age = UtilityProject.getHorseAge(status.Age, 0);
    // The label is built from the sex string, the age from getHorseAge(status.Age, 0), "歳 " and
    // the horse name.
    lbl.text = string.Empty + UtilityProject.SexString [status.Sex] + age + "歳 " + status.Name;
    this.applyAbilityIcon(status.abilityIconType, sprCapacity);
	}

  /// <summary>
  /// Searched under this transform, not under uiRoot, as is getSliderFatique.
  /// </summary>
  public TrainingGadge getSliderGrowth ()
	{
    return transform.Find ("UISliderGrowthGadge").GetComponent<TrainingGadge>();
  }

  public TrainingGadge getSliderFatique ()
	{
    return transform.Find ("UISliderFatigueGadge").GetComponent<TrainingGadge>();
  }

  public UILabel getLabelWeight ()
	{
    return uiRoot.Find ("Label(WeightCount)").GetComponent<UILabel>();
  }

  public UILabel getLabelWeightPM ()
	{
    return uiRoot.Find ("Label(WeightPlusMinus)").GetComponent<UILabel>();
  }

  public UILabel getLabelGrowth ()
	{
    return uiRoot.Find ("Label(GrowthCount)").GetComponent<UILabel>();
  }

  public UILabel getLabelGrowthPer ()
	{
    return uiRoot.Find ("Label(GrowthPer)").GetComponent<UILabel>();
  }

  public UILabel getLabelFatique ()
	{
    return uiRoot.Find ("Label(FatigureCount)").GetComponent<UILabel>();
  }

  public UILabel getLabelFatiquePer ()
	{
    return uiRoot.Find ("Label(FatigurePer)").GetComponent<UILabel>();
  }

  public GameObject getTrainingIcon ()
	{
    return uiRoot.Find ("Sprite (training-condition-icon)").gameObject;
  }

  public GameObject getArrowGrowth ()
  {
    return uiRoot.Find ("Sprite (growthArrow)").gameObject;
  }

  public GameObject getArrowWeight ()
  {
    return uiRoot.Find ("Sprite (weightArrow)").gameObject;
  }

  public GameObject getArrowFatigue ()
  {
    return uiRoot.Find ("Sprite (fatigueArrow)").gameObject;
  }

  public GameObject getArrowCondition ()
  {
    return uiRoot.Find ("Sprite (conditionArrow)").gameObject;
  }

  private void applyAbilityIcon (int i_abilityIconType, GameObject i_capacityObj)
    {
        // With no ability icon assigned, the capacity icon keeps its current position.
        if (abilityIconObj == null)
        {
            return;
        }
        
        // A positive type shows the icon and shifts the capacity icon left to x -153. Type 4 uses
        // the decoration sprite. Zero or a negative type hides the icon and puts the capacity icon
        // at x -123.
        if (i_abilityIconType > 0)
        {
            UISprite sprite = abilityIconObj.GetComponent<UISprite>();
            if (i_abilityIconType == 4)
            {
                sprite.spriteName = "DecorationIcon";
            }
            else
            {
                sprite.spriteName = "AbilityIcon";
            }
            abilityIconObj.SetActive(true);
            i_capacityObj.transform.localPosition = new Vector3(-153, 17, 0);
        }
        else
        {
            abilityIconObj.SetActive(false);
            i_capacityObj.transform.localPosition = new Vector3(-123, 17, 0);
        }
    }
}
