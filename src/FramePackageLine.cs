/*
 * Lays out a row of up to Max stamp slots cloned from a template object and aligns them centred.
 * When a filled slot is pressed, it raises OnSelectedStampEvent with the stamp's MediaId. Each
 * clone is mapped to its stamp in stampObjectTable, which is how a press is traced back to its
 * data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(ObjectAligner))]
public class FramePackageLine : UIScrollItem
{
    [SerializeField]
    Transform alignRoot = null;

    [SerializeField]
    GameObject originStampObject = null;

    public const int Max = 4;

    event System.Action<string, GameObject> selectedStampHandler = null;

    public event System.Action<string, GameObject> OnSelectedStampEvent
    {
        add { this.selectedStampHandler += value; }
        remove { this.selectedStampHandler -= value; }
    }

    private Dictionary<UnityEngine.GameObject, StampObject> stampObjectTable = new Dictionary<GameObject, StampObject>();

    public void Apply(List<StampObject> i_stampObjects)
    {
        // The template is active while it is cloned and its width measured, then hidden so that
        // only the clones show.
        this.originStampObject.SetActive(true);

        for (int i = 0; i < i_stampObjects.Count; i++)
        {
            // Stamps beyond Max are skipped and the rest are padded with empty slots; with 2
            // stamps there are 2 filled and 2 empty clones.
            if (i >= Max)
            {
                continue;
            }
            this.stampObjectTable.Add(this.CreateStamp(i_stampObjects[i]), i_stampObjects[i]);
        }

        for (int i = this.stampObjectTable.Count; i < Max; i++)
        {
            this.stampObjectTable.Add(CreateStamp(null), null);
        }

        float originWidth = NGUIMath.CalculateRelativeWidgetBounds(this.originStampObject.transform).size.x;

        this.GetComponent<ObjectAligner>()
            .Apply(this.stampObjectTable.Keys.ToList(),
                ObjectAligner.Align.Center, originWidth);

        this.originStampObject.SetActive(false);
    }

    GameObject CreateStamp(StampObject i_object)
    {
        var result = (GameObject)GameObject.Instantiate(this.originStampObject);
        result.transform.SetParentNormalize(this.alignRoot);
        result.transform.SetLocalPositionZ(this.originStampObject.transform.localPosition.z);

        var uiTexture = result.transform.GetComponentInChildren<UITexture>();

        // A slot with no stamp or no texture hides its texture. Only slots with a stamp get a
        // press handler.
        uiTexture.mainTexture = (i_object != null ? i_object.Texture : null);

        if (uiTexture.mainTexture == null)
        {
            uiTexture.gameObject.SetActive(false);
        }

        if (i_object != null)
        {
            result.GetComponent<UIButtonAction>().OnInteractionButtonEvent += this.OnPushButtonStamp;
        }

        return result;
    }

    void OnPushButtonStamp(GameObject i_target)
    {
        StampObject stampObject = null;
        // Presses from objects not in the table are ignored; otherwise the OK sound plays even if
        // nothing subscribes.
        if (!this.stampObjectTable.TryGetValue(i_target, out stampObject))
        {
            return;
        }

        SoundManager.playSe(SoundManager.SE.OK);

        if (this.selectedStampHandler != null)
        {
            this.selectedStampHandler(stampObject.MediaId, i_target);
        }
    }
}
