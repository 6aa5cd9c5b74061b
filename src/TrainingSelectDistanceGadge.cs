/*
 * Drives a distance-range bar. setRange maps a metre range to a bar offset and two fill ratios,
 * beginTween animates the dark fill toward the growth ratio, and Update copies both ratios to
 * their filled sprites every frame. Awake caches the bar children and width, so setRange needs
 * Awake to have run first. While a GachaTween component exists, Update feeds its value into
 * currentPercent; when the tween ends, finishParamUp turns true, the tween is destroyed and the
 * max flags pick the label state and bar sprite.
 */
using System;
using UnityEngine;

public class TrainingSelectDistanceGadge : MonoBehaviour
{
    private bool _max;
    private bool _maxDecline;

    private bool _finishParamUp;

    public GameObject label;
    public GameObject arrow;
    public GameObject bar;

    public int eventID;

    public bool maxOnEnd;
    public bool maxOnEndDecline;
    public bool maxOnEndDeclineMax;
    
    private Transform darkFill;
    private Transform lightFill;
    private int maxWidth;
    /// <summary>
    /// The bar covers START_RANGE to START_RANGE + END_RANGE metres, i.e. 1000 to 3600; END_RANGE
    /// is the span, not the end.
    /// </summary>
    private const int START_RANGE = 1000;
    private const int END_RANGE = 2600;
    public float currentPercent = 0.5f;
    public float growthPercent = 1.0f;

    private GachaTween tweener;
    private bool tweening;
    
    private Transform maxLabel;

    void Awake() {
        darkFill = this.gameObject.transform.Find("bar/dark");
        lightFill = this.gameObject.transform.Find("bar/light");
        // Width in local units, floored from the background's x scale; setRange uses it to offset
        // the fills.
        maxWidth = (int)Mathf.Floor(this.gameObject.transform.Find("bar/background").transform.localScale.x);
        max = false;
        _finishParamUp = false;
    }

    // Use this for initialization
    void Start () {
        maxLabel = this.gameObject.transform.Find("bar/maxLabel");
    }
	
    // Update is called once per frame
    void Update () {
	    if (darkFill != null)
	    {
	        darkFill.GetComponent<UIFilledSprite>().fillAmount = currentPercent;
	    }
        if (lightFill != null)
        {
            lightFill.GetComponent<UIFilledSprite>().fillAmount = growthPercent;
        }

        if (tweener != null) {
            // A tween value of exactly zero leaves currentPercent unchanged.
            if (tweener.value != 0) {
                currentPercent = tweener.value;
            }
            
            // After Destroy, Unity's overloaded null check makes tweener compare equal to null
            // from the next frame, so this block runs once per tween.
            if (tweening && tweener.ended) {
                _finishParamUp = true;

				UnityEngine.Object.Destroy(tweener);

                // With decline, the decline sprite is used and the label stays only if
                // maxOnEndDeclineMax; without decline, the label is shown with the plain max
                // sprite.
                if (maxOnEnd) {
                    if (maxOnEndDecline) {
                        if (maxOnEndDeclineMax) {
                            max = true;
                            turnMaxColorOn(true, true);
                        } else {
                            max = false;
                            turnMaxColorOn(true, true);
                        }                        
                    } else {
                        max = true;
                        turnMaxColorOn(true, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clamps start to at least 1000 and the other three values to at most 3600; end only feeds the
    /// label. Example with maxWidth 200: start 1800, originEndVal 2200, growth 2600 gives an offset
    /// of 7 + 200*(800/1600) = 107, currentPercent (2200-1800)/1600 = 0.25 and growthPercent 0.5.
    /// </summary>
    public void setRange(float start, float end, float originEndVal, float growth) {
        if (start < START_RANGE) {
            start = START_RANGE;
        }
        if (end > END_RANGE + START_RANGE) {
            end = END_RANGE + START_RANGE;
        }
        if (originEndVal > END_RANGE + START_RANGE) {
            originEndVal = END_RANGE + START_RANGE;
        }
        if (growth > END_RANGE + START_RANGE) {
            growth = END_RANGE + START_RANGE;
        }

        labelText = start + " - " + end + "m";

        // The *100 and /100 cancel, leaving maxWidth times the fraction of the span that lies
        // below start.
        float widthPerc = (float)((maxWidth*(((start - START_RANGE) / END_RANGE) * 100)) / 100);
        float baseOffset = 7.0f; // at 0% gadge is 7.

        lightFill.transform.localPosition = new Vector3(baseOffset + widthPerc, lightFill.transform.localPosition.y, lightFill.transform.localPosition.z);
        darkFill.transform.localPosition = new Vector3(baseOffset + widthPerc, darkFill.transform.localPosition.y, darkFill.transform.localPosition.z);

        currentPercent = (float)((originEndVal - start) / END_RANGE) * 100 / 100;
        growthPercent = (float)((growth - start) / END_RANGE) * 100 / 100;
    }

    public void beginTween(bool effectFlag, int start, int end) {
        if (maxOnEnd) {
            max = false;
        }

        // The tween never runs backwards: a growth below current is raised to current, giving a
        // zero-length tween.
        if (growthPercent < currentPercent) {
            growthPercent = currentPercent;
        }

        if (effectFlag) {
            levelUpEffect();
            labelText = start + " - " + end + "m";
        }

        // Each call adds a new GachaTween component, starting from the dark sprite's fill, which
        // Update keeps equal to currentPercent.
        tweener = gameObject.AddComponent<GachaTween>();
        tweener.tween(30, darkFill.GetComponent<UIFilledSprite>().fillAmount, growthPercent);
        tweening = true;
        this._finishParamUp = false;
    }

    /// <summary>
    /// Spawns the power-up prefab under the object named Anchor(Up) at a tiny scale, sets its
    /// highlight to the distance rank-up sprite when that child and sprite exist, and plays two
    /// sound effects.
    /// </summary>
    private void levelUpEffect() {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/training/trainingPowerUpEffect"));

        go.transform.parent = GameObject.Find("Anchor(Up)").transform;
        go.transform.localPosition = new Vector3(0, -150, 0);
        go.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        Transform highlight = go.transform.Find("Sprite (PowerUpEffect)");
        if (highlight != null) {
            UISprite sprite = highlight.GetComponent<UISprite>();
            if (sprite != null) {
                sprite.spriteName = "rankUpDistance";
				sprite.MakePixelPerfect();
            }
        }

        SoundManager.playSe(SoundManager.SE.SKILL_FOUND);
        SoundManager.playSe(SoundManager.SE.HORSE_NEIGH);
    }

	//If onOffDecline is true then draw declining color, if its false its cyan color. If onOff is false then draw yellow color.
	public void turnMaxColorOn(bool onOff, bool onOffDecline) {
        if (onOff) {
			if (onOffDecline) {
				NGUISupport.changeSpriteImage(darkFill.transform.gameObject, "trainingDistanceBarMaxDecline");
			} else {
				NGUISupport.changeSpriteImage(darkFill.transform.gameObject, "trainingDistanceBarMax");
			}
        }
        else {
			NGUISupport.changeSpriteImage(darkFill.transform.gameObject, "trainingGrowthBar02");
		}
	}

    public string labelText {
        set {
            label.GetComponent<UILabel>().text = value;
        }
    }
    
    /// <summary>
    /// Setting true shows the label; setting false hides it only when maxDecline is false, so a
    /// declining max keeps its label. maxLabel is null until Start, so the call from Awake changes
    /// only _max.
    /// </summary>
    public bool max
    {
        get
        {
            return _max;
        }
        set
        {
            _max = value;
            
            if (value)
            {
                if (maxLabel != null)
                {
                    maxLabel.gameObject.SetActive(true);
                }
            }
            else
            {
                if (!maxDecline && !max)
                {
                    if (maxLabel != null)
                    {
                        maxLabel.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Swaps the dark fill's sprite at once, but unlike max it never touches the label.
    /// </summary>
    public bool maxDecline
    {
        get { return _maxDecline; }
        set
        {
            _maxDecline = value;
            if (maxDecline)
            {
                NGUISupport.changeSpriteImage(darkFill.transform.gameObject, "trainingDistanceBarMaxDecline");
            }
            else
            {
                NGUISupport.changeSpriteImage(darkFill.transform.gameObject, "trainingDistanceBarMax");
            }
        }
    }
	
    /// <summary>
    /// True once the latest tween has ended; beginTween sets it back to false.
    /// </summary>
    public bool finishParamUp
    {
        get { return _finishParamUp; }
    }
}
