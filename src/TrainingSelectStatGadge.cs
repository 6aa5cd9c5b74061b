using UnityEngine;

// Sets if a given stat should be at max or not.
public class TrainingSelectStatGadge : MonoBehaviour
{
    private bool _max;
    private bool _maxDecline;
    private float _currentPercent;
    private float _growthPercent;
    
    public GameObject rankObj;

    public GameObject arrow;
    public GameObject bar;

    public int eventID;
    public float endValue;

    public bool maxOnEnd;
    public bool maxOnEndDecline;
    public bool maxOnEndDeclineMax;

    private Transform darkFill;
    private Transform lightFill;

    private GachaTween tweener;
    private bool tweening;

    void Awake() {
        darkFill = this.gameObject.transform.Find("bar/dark");
        lightFill = this.gameObject.transform.Find("bar/light");

        max = false;
    }

    // Update is called once per frame
    void Update () {
        if (this.darkFill != null){
            this.darkFill.GetComponent<UIFilledSprite>().fillAmount = currentPercent;
        }
        if (this.lightFill != null) {
            this.lightFill.GetComponent<UIFilledSprite>().fillAmount = growthPercent;
        }

        // Tween values above 1 carry rank-ups. The whole part counts ranks gained in this tween,
        // and the fraction is the fill inside the current rank. For example, at 1.4 eventID is 1
        // and the bar shows 0.4.
        if (tweener != null) {
            //increments bar up if the value is greater than 0
            if (tweening && !tweener.ended && tweener.value>0) {
                
                //increment the growths between rank up if there is more than 1 rank up
                if (tweener.value > 1) {
                    
                    // If the value passes two whole numbers in one frame, the rank still advances
                    // only one step.
                    int newEventID = (int)Mathf.Floor(tweener.value);
                    
                    //checking if there actually is a new rank
                    if (this.eventID != newEventID) {
                        //setting global in case anyone's watching
                        this.eventID = newEventID;
                        
                        //setting growth to the end, so that we aren't in limbo hitting the 1.0 edge
                        if (this.eventID - this.endValue < 1) {
                            // growthPercent becomes what is left of endValue above the ranks
                            // passed, e.g. endValue 2.3 at eventID 2 gives 0.3.
                            growthPercent = this.endValue - this.eventID;
                        }
                        
                        //increasing our rank
                        TrainingGadgeRank tGadgeRank = this.transform.Find ("rank").GetComponent<TrainingGadgeRank>();
                        // The rank advanced here belongs to the child named rank, not to rankObj,
                        // which the rank property uses.
                        tGadgeRank.getNextRank();
                        
                        //if we've actually gone up then we want to go make it look pretty
                        if (tweener.value > 1) {
                            this.levelUpEffect();
                        }
                    }
                    
                    //rewinding the value so that it starts from 0
                    currentPercent = tweener.value - 1 * eventID;
                }
                else //otherwise just play it through normally if we aren't max
                    currentPercent = tweener.value;
            }

            // Destroy takes effect at end of frame, after which the null check above fails, so
            // this block runs once per tween.
            if (tweening && tweener.ended) {
                Destroy(tweener);

                // With decline set, the max label is hidden but the decline colour is kept.
                // Otherwise the max label shows over the plain max colour.
                if (maxOnEnd) {
                    if (maxOnEndDecline) {
						max = false;
						turnMaxColorOn(true, true);
                    }
                    else {
                        max = true;
						turnMaxColorOn(true, false);
                    }                   
                }
            }
        }
    }

    /// <summary>
    /// Growth is raised to the current fill so the tween never runs backwards. A growthPercent
    /// above 1 makes the tween pass through rank-ups, and endValue keeps that target for Update.
    /// </summary>
    public void beginTween() {
        if (maxOnEnd) {
            max = false;
        }

        if (growthPercent < currentPercent) {
            growthPercent = currentPercent;
        }

        //setting end value as its the way we determine looping
        this.endValue = growthPercent;

        tweener = gameObject.AddComponent<GachaTween>();
        tweener.tween(30, currentPercent, growthPercent);
        tweening = true;
    }

    public int rank {
        get
        {
            return this.rankObj.GetComponent<TrainingGadgeRank>().rank;
        }
        set {
            this.rankObj.GetComponent<TrainingGadgeRank>().rank = value;
        }
    }

    private void levelUpEffect() {
        // Only the first rank gained (eventID 1) plays the effect and sounds. Later rank-ups in
        // the same tween advance the rank silently.
        if (eventID == 1) {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/training/trainingPowerUpEffect"));

            // Needs an object named Anchor(Up) in the scene, or this assignment throws.
            go.transform.parent = GameObject.Find("Anchor(Up)").transform;
            go.transform.localPosition = new Vector3(0, -150, 0);
            go.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

            //SUPER messy just to set the proper rankUp graphic
            string rankUpGraphic = string.Empty;
            // Any other object name leaves the sprite name empty.
            switch(this.gameObject.name)
            {
            case "speed":
                rankUpGraphic = "rankUpSpeed";
                break;
            case "stamina":
                rankUpGraphic = "rankUpStamina";
                break;
            case "spontaneity":
                rankUpGraphic = "rankUpSpontaneity";
                break;
            case "temperament":
                rankUpGraphic = "rankUpTemperament";
                break;
            case "nature":
                rankUpGraphic = "rankUpNature";
                break;
            case "gate":
                rankUpGraphic = "rankUpGate";
                break;
            }

            Transform highlight = go.transform.Find("Sprite (PowerUpEffect)");
            if (highlight != null) {
                UISprite sprite = highlight.GetComponent<UISprite>();
                if (sprite != null) {
                    sprite.spriteName = rankUpGraphic;
                    sprite.MakePixelPerfect();
                    highlight.localScale = new Vector3(highlight.localScale.x * 1.5f, highlight.localScale.y * 1.5f, 1);
                }
            }

            SoundManager.playSe(SoundManager.SE.SKILL_FOUND);
            SoundManager.playSe(SoundManager.SE.HORSE_NEIGH);
        }
    }

	//If onOffDecline is true then draw declining color, if its false its cyan color. If onOff is false then draw yellow color.
	public void turnMaxColorOn(bool onOff, bool onOffDecline) {
        if (onOff) {
			if (onOffDecline) {
				NGUISupport.changeSpriteImage(darkFill.transform.gameObject, "trainingBarMaxDecline");
			} else {
				NGUISupport.changeSpriteImage(darkFill.transform.gameObject, "trainingBarMax");
			}
        }
        else {
			NGUISupport.changeSpriteImage(darkFill.transform.gameObject, "trainingBar01");
		}
	}

    public bool max
    {
        get
        {
            return _max;
        }
        set
        {
            this._max = value;
            
            if (value) {
                // Requires a bar/maxLabel child. Awake sets max to false, so the label starts
                // hidden.
                this.gameObject.transform.Find("bar/maxLabel").gameObject.SetActive(true);
            }
            else {
                this.gameObject.transform.Find("bar/maxLabel").gameObject.SetActive(false);
            }
        }
    }

    public bool maxDecline
    {
        get
        {
            return _maxDecline;
        }
        set
        {
            this._maxDecline = value;
            
            // Uses darkFill, so this can only be set after Awake.
            if (maxDecline)
            {
                NGUISupport.changeSpriteImage(darkFill.transform.gameObject, "trainingBarMaxDecline");
            }
            else
            {
                NGUISupport.changeSpriteImage(darkFill.transform.gameObject, "trainingBarMax");
            }
        }
    }
    
    public float currentPercent
    {
        get
        {
            return this._currentPercent;
        }
        set
        {
            this._currentPercent = value;
        }
    }

    public float growthPercent
    {
        get
        {
            return _growthPercent;
        }
        set
        {
            this._growthPercent = value;
        }
    }
}
