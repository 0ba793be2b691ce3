/*
 * A clickable label that finds its owning DataNode among its parents at Start and passes itself to
 * the viewer on click. For example, category "Bone" and subcategory "Skull" give the key
 * "Bone_Skull".
 */
using UnityEngine;

[ExecuteInEditMode()]
public class LabelNode : MonoBehaviour {
	
	DataNode mParentData;
	
	public DataNode parentNode {
		get {
			return mParentData;
		}
	}
	
	
	public NodeInfo nInfo;
	
	public string info {
		get {
			return nInfo.definition;
		}
	}
	
	public string infoKey {
		get {
			return nInfo.category + "_" + nInfo.subCategory;
		}
	}
	
	// Use this for initialization
	void Start () {
		mParentData = transform.GetComponentInParents<DataNode>();
		if(mParentData == null) Debug.Log(name + " LabelNode not attached to a DataNode");
	}
	
	void OnClick() {
		Viewer.SetNodeLabel(this);
	}
	
	public void SetHighlight(bool _toggle) {
		GetComponent<LabelToggle>().ToggleLabel(_toggle);
	}
}
