/*
 * Manages the spinning nanocule, a set of child nodes that hold word bots. Start records the
 * screen-plane bounds and scatters the nodes. Update shades and scales each bot by depth, except
 * the selected and focused bots, whose look comes from the focus methods. Bots enter through
 * addFirstNanocule, which seeds node 4, and through placeNanoInJewel, which fills the empty node
 * nearest an existing atom and links the two on the camera's line renderer.
 */
using UnityEngine;
using System.Collections;

public class NNNanoculeController : MonoBehaviour
{
	public ArrayList nanoculeBots;
	private GameObject selectedNanoBot;
	private GameObject focussedNanocule;
	
	public GameObject[] nanoculeNodes;
	public GameObject nanoculeDragNode;
	
	private Vector3 focussedNanoculeStartScale;
	
	private Rect nanoculeBounds;
	
	private void Awake()
	{
		nanoculeBots = new ArrayList();
	}
	
	/// <summary>
	/// Chooses the node whose world y is nearest to touch.y, ignoring x, and returns its first
	/// child, or null when that node is empty; nanoculeNodes must not be empty.
	/// </summary>
	public GameObject getNanoAtomForTouch(Vector2 touch)
	{	
		GameObject nanoculeNodeForTouch = null;
		
		float shortestVerticalDistance = 9999;
		
		foreach(GameObject nanoculeNode in nanoculeNodes)
		{	
			float verticalDistance = Mathf.Abs(touch.y - nanoculeNode.transform.position.y);
			
			if(verticalDistance < shortestVerticalDistance)
			{
				shortestVerticalDistance = verticalDistance;
				nanoculeNodeForTouch = nanoculeNode;
			}
		}
		
		if(nanoculeNodeForTouch.transform.childCount > 0)
			 return nanoculeNodeForTouch.transform.GetChild(0).gameObject;
		else
			return null;
	}

	void Start()
	{
		// find the min and max of the nanocule collider
		float x = transform.position.x - transform.localScale.x / 2f;
		// For example, center (0,0) with scale (2,4) gives x -1, y -2, width 2 and height 4, a box
		// centered on the object.
		float y = transform.position.y - transform.localScale.y / 2f;
		float width = transform.localScale.x;
		float height = transform.localScale.y;
		
		nanoculeBounds = new Rect(x, y, width, height);
		offsetNanoculeNodes();
	}
	
	private void offsetNanoculeNodes()
	{
		foreach(GameObject node in nanoculeNodes)
		{
			// A random point on a sphere of radius 0.3, but the node keeps its own local y, so
			// only its horizontal placement is scattered.
			Vector3 offsettedVector = Random.onUnitSphere * 0.3f;
			offsettedVector.y = node.transform.localPosition.y;
			
			node.transform.localPosition = offsettedVector;
		}
	}
	
	void Update()
	{
		transform.Rotate(0f, Time.deltaTime * 40, 0f);
		
		// keep nanocules facing toward camera
		foreach(GameObject nanoBot in nanoculeBots)
		{
			nanoBot.transform.forward = Vector3.forward;
			
			// The selected and focused bots are skipped so their drag or focus scaling is not
			// overwritten each frame.
			if(nanoBot != selectedNanoBot && nanoBot != focussedNanocule)
			{
				addPerspectiveToNanocule(nanoBot);
			}
		}
	}

	public bool addFirstNanocule(GameObject nanocule)
	{
		if(nanoculeBots.Count == 0)
		{
			nanoculeBots.Add(nanocule);
			// Seeds node index 4, so nanoculeNodes needs at least five entries.
			nanocule.transform.parent = nanoculeNodes[4].transform;
			nanocule.transform.localPosition = Vector3.zero;
			
			nanocule.GetComponent<NNNanobot>().convertNanoBotToWordOnly(false);
			
			return true;
		}
		
		return false;
	}
	
	public void addPerspectiveToNanocule(GameObject nano, bool animated = false)
	{
		// Maps depth to shade and size: z 4 gives intensity 0.15 and a scale factor of 1.025,
		// while z 9 gives intensity 0.65 and a factor of 0.275, so farther bots get lighter text
		// and shrink.
		float nanoZ = nano.transform.position.z;
		nanoZ -= 4;
		nanoZ /= 5;
		
		float colorIntensity = (nanoZ + 0.3f) / 2;
		
		GameObject nanoText = nano.transform.FindChild("WordMesh").gameObject;
		TextMesh tm = (TextMesh)nanoText.GetComponent("TextMesh");
		tm.color = new Color(colorIntensity, colorIntensity, colorIntensity, 1);
		
		Vector3 newScale = new Vector3(1.1f, 0.8f, 1.1f) * (1.25f - (colorIntensity * 1.5f));
		
		nano.transform.localScale = newScale;
	}
	
	public void setFocusOffFocussedNanoculeBot()
	{
		// Resets scale and color at once; focussedNanocule must be set, and clearing it lets
		// Update shade this bot again.
		addPerspectiveToNanocule(focussedNanocule, true);
		
		focussedNanocule = null;
	}
	
	public void setFocusOnNanoculeBot(GameObject nanoculeBot)
	{
		focussedNanocule = nanoculeBot;
		
		// Saves the scale from before focus and doubles it over half a second; Update skips this
		// bot while it stays focused.
		focussedNanoculeStartScale = nanoculeBot.transform.localScale;
		iTween.ScaleTo(focussedNanocule, focussedNanoculeStartScale * 2f, 0.5f);
		
		GameObject nanoText = nanoculeBot.transform.FindChild("WordMesh").gameObject;
		TextMesh tm = (TextMesh)nanoText.GetComponent("TextMesh");
		tm.color = Color.blue;
	}

	public bool isNanoOverNanocule(Transform nanoT)
	{
		// Rect.Contains on a Vector3 tests only x and y, so depth is ignored.
		return nanoculeBounds.Contains(nanoT.position);
	}
	
	public void setSelectedNanoBot(GameObject nanobot)
	{
		selectedNanoBot = nanobot;
	}

	public void setFocussedNanocule(GameObject nanobot)
	{
		focussedNanocule = nanobot;
	}

	public GameObject getSelectedNanoBot()
	{
		return selectedNanoBot;
	}

	public GameObject getFocussedNanocule()
	{
		return focussedNanocule;
	}

	public void placeNanoInJewel(GameObject nano, GameObject relatedNanoAtom)
	{
		// relatedNanoAtom must be the first child of some node, and an empty node must remain, or
		// these lookups return null.
		GameObject nodeForAtom = getNodeForNano(relatedNanoAtom);
		GameObject closestNode = getClosestNodeTo(nodeForAtom);
		
		nano.transform.parent = closestNode.transform;
		nanoculeBots.Add(nano);

		iTween.MoveTo(nano, iTween.Hash("position", Vector3.zero, "time", 1, "islocal", true ));
		
		// The red link is drawn by the NNLineRenderer on the main camera, which reads both
		// transforms every frame as the nanocule spins.
		NNLineRenderer lineRenderer = (NNLineRenderer)Camera.main.GetComponent("NNLineRenderer");
		lineRenderer.addLine(nano.transform, relatedNanoAtom.transform, Color.red);
	}
	
	private GameObject getClosestNodeTo(GameObject node)
	{
		float closestDistance = 99999;
		GameObject closestObject = null;
		
		foreach(GameObject nanoculeNode in nanoculeNodes)
		{
			// Only empty nodes qualify, which also rules out the atom's own node.
			if(nanoculeNode.transform.childCount == 0)
			{
				float distance = Vector3.Distance(node.transform.position, nanoculeNode.transform.position);
				if(distance < closestDistance)
				{
					closestDistance = distance;
					closestObject = nanoculeNode;
				}
			}
		}
		
		return closestObject;
	}
	
	private GameObject getNodeForNano(GameObject nano)
	{
		foreach(GameObject nanoculeNode in nanoculeNodes)
		{
			if(nanoculeNode.transform.childCount > 0 && nanoculeNode.transform.GetChild(0) == nano.transform)
			{
				return nanoculeNode;
			}
		}
		
		return null;
	}
}
