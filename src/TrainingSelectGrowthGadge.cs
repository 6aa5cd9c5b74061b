/*
 * Shows a horse's age on a period gauge: the horse icon slides along the bar as age goes from
 * minMonth to maxMonth, and past maxMonth the gauge switches to a decline mode. Start finds the
 * fills, the horse and the three phase icons, so setProposedGrowth and reset need Start to have
 * run. setProposedGrowth turns age into supposedPercent; past the end it swaps sprites and icons,
 * shrinks the growth-gauge clipping, mirrors the horse and writes the retirement label, and
 * otherwise calls reset to restore the normal layout. resizeClipping sets the fill of the growth
 * gauge background.
 */
using UnityEngine;

public class TrainingSelectGrowthGadge : MonoBehaviour
{
    private float supposedPercent;
    private float currentPercent = 0.2f;

    public float minMonth = 30;
    public float maxMonth = 28;
    
	public Transform darkFill;
	public Transform lightFill;
	public Transform horseIcon;
    public int maxWidth;

    public bool switchedHorseIcon = false;

    GameObject potentialIcon;
    GameObject primeIcon;
    GameObject declineIcon;
	
	// Use this for initialization
	void Start () {
		darkFill = this.gameObject.transform.Find("gadgeClipping/eraGadge/fill");
		lightFill = this.gameObject.transform.Find("gadgeClipping/eraGadge/base");
		horseIcon = this.gameObject.transform.Find("gadgeClipping/eraGadge/horse");

		potentialIcon= this.gameObject.transform.Find("gadgeClipping/eraGadge/Sprite (trainingPotentialRearing)").gameObject;
		primeIcon= this.gameObject.transform.Find("gadgeClipping/eraGadge/Sprite (trainingPotentialPrime)").gameObject;
		declineIcon= this.gameObject.transform.Find("gadgeClipping/eraGadge/Sprite (trainingPotentialDeclining)").gameObject;
	}

    /// <summary>
    /// Ages below minMonth only zero both percents and hide the decline icon, leaving the layout as
    /// it was. Otherwise supposedPercent = (age - minMonth) / (maxMonth - minMonth); for example,
    /// minMonth 24, maxMonth 48 and age 36 give 0.5, placing the horse at maxWidth*0.5.
    /// </summary>
    public void setProposedGrowth(float currentAge, int total_max_percent)
    {
        if (darkFill == null || lightFill == null || horseIcon == null)
        {
            return;
        }

        // Refreshed on every call from the base fill's x scale.
        maxWidth = (int)Mathf.Floor(lightFill.transform.localScale.x);
        
        if (currentAge >= this.minMonth)
        {
            float posX = 0.0f;
            supposedPercent = (float)((currentAge - this.minMonth) / (this.maxMonth - this.minMonth));

            if (supposedPercent > 1)
            {
                NGUISupport.changeSpriteImage(darkFill.transform.gameObject, "trainingTimePeriodBar03");
                potentialIcon.SetActive(false);
                primeIcon.SetActive(false);
                declineIcon.SetActive(true);
                lightFill.gameObject.SetActive(false);

                 // Past the end the ratio becomes a decline value: 1 minus 0.03 per month beyond
                 // maxMonth, so 10 months past gives 0.7, and beyond about 33 months it goes
                 // negative.
                 float initSupposedPercentage = currentAge - this.maxMonth;
                 supposedPercent = 1 - (initSupposedPercentage * 0.03f);

                // total_max_percent is in tenths of a percent (times 0.001 gives a ratio) and acts
                // as a floor for the clipping fill, so 400 keeps the fill from going below 0.4. At
                // zero, a negative value is replaced by -0.02, which resizeClipping turns into
                // 0.0004; negative totals skip resizing.
                if (total_max_percent > 0)
                {
                    if (supposedPercent >= (float)(total_max_percent * 0.001f))
                    {
                        resizeClipping(supposedPercent);
                    }
                    else
                    {
                        resizeClipping((total_max_percent * 0.001f));
                    }
                }
                else if (total_max_percent == 0)
                {
                    if (supposedPercent >= 0.0f)
                    {
                        resizeClipping(supposedPercent);
                    }
                    else
                    {
                        resizeClipping(-0.02f);
                    }                
                }


                // The clamp comes after resizing, so the clipping above saw the raw, possibly
                // negative value.
                if (supposedPercent <= 0.0f)
                {
                    supposedPercent = 0.0f;
                    currentPercent = 0.0f;
                }
                
                // In decline, currentPercent can only move down.
                if (supposedPercent <= currentPercent)
                {
                    currentPercent = supposedPercent;
                }

                // Horse is switching direction and icon.
                if (horseIcon.transform.localScale.x == Mathf.Abs(horseIcon.transform.localScale.x))
                {
                    horseIcon.transform.localScale = new Vector3(-Mathf.Abs(horseIcon.transform.localScale.x), horseIcon.transform.localScale.y, horseIcon.transform.localScale.z);

                    var lbl = this.transform.Find("startDate");
                    lbl.transform.localPosition = new Vector3(lbl.transform.localPosition.x + 30, lbl.transform.localPosition.y, lbl.transform.localPosition.z);
                    switchedHorseIcon = true;
                }

                this.transform.Find("endDate").GetComponent<UILabel>().text = string.Empty;
                this.transform.Find("startDate").GetComponent<UILabel>().text = "引退";

                // Both sides are in percent, and total_max_percent/10 is integer division, so 455
                // becomes 45. When that floor is ahead of the decline value, the horse sits at the
                // floor, or at maxWidth once total_max_percent reaches 1000.
                if ((total_max_percent/10) > (supposedPercent*100))
                {
                    posX = (float)((maxWidth * (total_max_percent / 10)) / 100);

                    if (total_max_percent >= 1000)
                    {
                        posX = maxWidth;
                    }
                }
                else
                {
                    posX = (float)((maxWidth * ((supposedPercent * 100))) / 100);
                }
            }
            else
            {
                if (supposedPercent <= 0.0f)
                {
                    supposedPercent = 0.0f;
                    currentPercent = 0.0f;
                }
                
                // Restores the normal layout on each in-range call, which also puts the horse at 0
                // before the position below is applied.
                reset = true;

                horseIcon.transform.localScale = new Vector3(Mathf.Abs(horseIcon.transform.localScale.x), horseIcon.transform.localScale.y, horseIcon.transform.localScale.z);
                posX = (float)((maxWidth * ((supposedPercent * 100))) / 100);
            }

            horseIcon.transform.localPosition = new Vector3(posX, horseIcon.transform.localPosition.y, horseIcon.transform.localPosition.z);
        } 
        else  //現在の年齢が30才（実際はminMonth）より小さい
        {
            supposedPercent = 0.0f;
            currentPercent = 0.0f;
            //ピーク前になったら衰退アイコンを消す。
            declineIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Fill = 0.98*perc + 0.02, so 0 gives 0.02, 0.5 gives 0.51 and 1 gives 1; the background is
    /// looked up on every call.
    /// </summary>
    private void resizeClipping(float perc)
    {
        GameObject clipper = this.transform.Find("gadgeClipping/growthGadge/background").gameObject;
        clipper.GetComponent<UIFilledSprite>().fillAmount = perc + (0.02f - ((float)((0.02f * ((perc*100)) / 100))));
    }

    /// <summary>
    /// Only assigning true does anything: it restores the pre-decline sprite, fill scale, icons,
    /// start label and horse position, un-mirrors the horse if it was switched, and calls
    /// resizeClipping(100), which sets a fill of 98.02.
    /// </summary>
    public bool reset
    {
        set
        {
            if (value)
            {
                NGUISupport.changeSpriteImage(darkFill.transform.gameObject, "trainingTimePeriodBar02");
                darkFill.transform.localScale = new Vector3(152, 18, 1);

                lightFill.gameObject.SetActive(true);
                potentialIcon.SetActive(true);
                primeIcon.SetActive(true);
				declineIcon.SetActive(false);

                var lbl = this.transform.Find("startDate");
                var posX = -110f;
                lbl.transform.localPosition = new Vector3(posX, lbl.transform.localPosition.y, lbl.transform.localPosition.z);
                horseIcon.transform.localPosition = new Vector3(0, 0, -20);

                if (switchedHorseIcon)
                {
                    horseIcon.transform.localScale = new Vector3(Mathf.Abs(horseIcon.transform.localScale.x), horseIcon.transform.localScale.y, horseIcon.transform.localScale.z);
                    switchedHorseIcon = false;
                }

                resizeClipping(100);
            }
        }
    }
}
