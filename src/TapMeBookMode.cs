/*
 * Holds the 'tap me' hint objects for the cover, book and digital toy, hiding each group the first
 * time its tap method is called. It also steps through a list of data nodes. Awake clears the
 * static tapped flags and registers the static instance i.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapMeBookMode : MonoBehaviour {

    public static TapMeBookMode i = null;

    public GameObject coverTapMe, coverTapMe2;
    public GameObject[] bookTapMes;
    public GameObject[] digitalToyTapMes;

    /// <summary>
    /// Static flags are shared by every instance, so each tap method acts only once until the next
    /// Awake clears them.
    /// </summary>
    private static bool covertapped, bookTapped, digitalToyTapped;


	public List<DataNode> dataNodes;
	public bool dataNodesOnly;
	/// <summary>
	/// Nodes match by modelPrefab, and the index wraps: with three nodes, the last one leads to
	/// index 0. An unmatched node counts as index 0, so it gives index 1. The list must not be
	/// empty.
	/// </summary>
	public DataNode GetNextNode(DataNode _node) {
		int i = 0;
		for(int x=0; x< dataNodes.Count; x++){
			if(dataNodes[x].modelPrefab == _node.modelPrefab){
				i=x;
				break;
			}
		}
		i++;
		if(i>=dataNodes.Count){
			i = 0;
		}
		return dataNodes[i];
	}
	public DataNode GetLastNode(DataNode _node) {
		int i = 0;
		for(int x=0; x< dataNodes.Count; x++){
			if(dataNodes[x].modelPrefab == _node.modelPrefab){
				i=x;
				break;
			}
		}
		// Stepping back from index 0 wraps to the last node, which is also the result for an
		// unmatched node.
		i--;
		if(i<0){
			i = dataNodes.Count-1;
		}
		return dataNodes[i];
	}
    void Awake()
    {
        i = this;
        
        covertapped = false;
        bookTapped = false;
        digitalToyTapped = false;
		if( dataNodesOnly ){
			return;
		}

        // The flags were just cleared, so each hint group is activated here.
        if (covertapped == true)
        {
            coverTapMe.SetActive(false);
            coverTapMe2.SetActive(false);
        }
        else
        {
            coverTapMe.SetActive(true);
            coverTapMe2.SetActive(true);
        }

        if (bookTapped == true)
        {
            foreach(GameObject bookTapMe in bookTapMes)
                bookTapMe.SetActive(false);
        }
        else
        {
            foreach (GameObject bookTapMe in bookTapMes)
                bookTapMe.SetActive(true);
        }

        if (digitalToyTapped == true)
        {
            foreach (GameObject digitalToyTapMe in digitalToyTapMes)
                digitalToyTapMe.SetActive(false);
        }
        else
        {
            foreach (GameObject digitalToyTapMe in digitalToyTapMes)
                digitalToyTapMe.SetActive(true);
        }
    }

    public void CoverTapped()
    {
        if (covertapped) return;
        covertapped = true;
        coverTapMe.SetActive(false);
        coverTapMe2.SetActive(false);
    }

    public void BookTapped()
    {
        if (bookTapped) return;
        bookTapped = true;

        foreach (GameObject bookTapMe in bookTapMes)
            bookTapMe.SetActive(false);
    }

    public void DigitalToyTapped()
    {
        if (digitalToyTapped) return;
        digitalToyTapped = true;

        foreach (GameObject digitalToyTapMe in digitalToyTapMes)
            digitalToyTapMe.SetActive(false);
    }
}
