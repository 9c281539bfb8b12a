/*
 * Holds points for a LineRenderer; UpdateLine copies them in order and, when activeLast is
 * nonzero, appends lastPoint as an extra final vertex.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class drawLine : MonoBehaviour {

	public GameObject gManager;

	public LineRenderer lineRenderer;
	public float startWidth;
	public float endWidth;
	public float threshold;
	public List<Vector3> linePoints = new List<Vector3>();
	public Vector3 lastPoint;
	public int activeLast;

	// Use this for initialization
	void Start () {
		lineRenderer = GetComponent<LineRenderer>();
	}
	

	void Update () {

	}
	public void sendPoint(){
		
	}

	private void UpdateLine()
	{
		if (activeLast == 0) {
			lineRenderer.positionCount = linePoints.Count;
			for (int j = 0; j < linePoints.Count; j++) {
				lineRenderer.SetPosition (j, linePoints [j]);
			}
		} else {
			// The extra slot at the end holds lastPoint, so three stored points give four vertices
			// with lastPoint last.
			lineRenderer.positionCount = linePoints.Count + 1;
			for (int j = 0; j <= linePoints.Count; j++) {
				if (j < linePoints.Count) {
					lineRenderer.SetPosition (j, linePoints [j]);
				} else {
					lineRenderer.SetPosition (j, lastPoint);
				}
			}
		}
   
	}
}
