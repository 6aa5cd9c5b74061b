/*
 * Scroll-list frame with a description label and a progress bar. ApplyToProgress passes a value
 * and workload to the bar. The bar's finished event calls the virtual OnProgressFinished, which
 * does nothing here so subclasses can react.
 */
using UnityEngine;

public class FrameProgress : UIScrollItem
{
    [SerializeField]
    UILabel descriptionLabel = null;

    public string Description
    {
        set
        {
            if (this.descriptionLabel == null)
            {
                return;
            }
            this.descriptionLabel.text = value;
        }
    }

    [SerializeField]
    UIProgressBar progressBar = null;

    protected override void Awake()
    {
        base.Awake();
        this.progressBar.OnProgressFinishedEvent += this.OnProgressFinished;
    }

    public void ApplyToProgress(int i_value, int i_workload)
    {
        this.progressBar.Works(i_value, i_workload);
    }

    protected virtual void OnProgressFinished() {}
}
