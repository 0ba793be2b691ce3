/*
 * Mirrors the Viewer's info panel into this vertical layout each frame, copying the name,
 * description, header and button colours. When the description text changes, it also resizes the
 * label's collider and resets the scroll view so the new text starts at the top.
 */
using UnityEngine;

public class ViewerVerticalInfoPanel : MonoBehaviour {

    public Viewer viewer;

    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public UILabel descriptionHeaderLabel;

    public UISprite modelBtnSprite, sceneBtnSprite;
    private UIWidget modelBtnText, sceneBtnText;

    void Start()
    {
        // Each button sprite's first child must carry the UIWidget whose colour is copied.
        modelBtnText = modelBtnSprite.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
        sceneBtnText = sceneBtnSprite.transform.GetChild(0).gameObject.GetComponent<UIWidget>();
    }

    void Update()
    {
        nameLabel.text = viewer.nameLabel.text;

        // The resizing and scroll reset run only when the text differs, not every frame.
        if (descriptionLabel.text != viewer.descriptionLabel.text)
        {
            UIPanel panel = descriptionLabel.transform.parent.GetComponent<UIPanel>();
            UIScrollView scroll = panel.GetComponent<UIScrollView>();
            BoxCollider _col = descriptionLabel.GetComponent<BoxCollider>();

            descriptionLabel.text = viewer.descriptionLabel.text;

            // The collider covers the whole label; its center is offset right and down by half the
            // size, e.g. 400×300 gives (200, -150), which fits a label anchored at its top-left.
            _col.size = new Vector3(descriptionLabel.width, descriptionLabel.height, 0);

            _col.center = new Vector3(descriptionLabel.width / 2, -descriptionLabel.height / 2, 0);

            // Scrolls back to the start so a new description is not shown part-way down.
            scroll.ResetPosition();
        }
        
        descriptionHeaderLabel.text = viewer.descriptionHeaderLabel.text;

        modelBtnSprite.color = viewer.modelBtnSprite.color;
        sceneBtnSprite.color = viewer.sceneBtnSprite.color;

        modelBtnText.color = viewer.modelBtnText.color;
        sceneBtnText.color = viewer.sceneBtnText.color;
    }

}
