/*
 * Crumbles the playing field piece by piece and drops its coast. Update starts BreakPart ten
 * seconds in and then every seven seconds. Each call flashes one child of the current field's
 * groundParent and sinks it to a height of -20; on landing, groundIndex drops so the next call
 * takes the previous child. Work stops once groundIndex falls below the field's minCount. The
 * FieldCollider layer mask set here is what AutoPlayer uses for its ground raycasts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FieldManager : Singleton<FieldManager> {

    public Fields[] fields;
    public GameObject bornPointParent;
    public GameObject humanPlayerRebornPoint;
    public GameObject coastParent;
    public GameObject point1;
    public GameObject point2;
    public GameObject point3;

    private int fieldIndex;

    private float waitTime = 10;

    //当前落下的块儿的序号
    private int groundIndex = 999;

    //GroundLayer的mask，用来寻路
    [HideInInspector]
    public int layerMask;

    private bool isInite;

    private void Start()
    {
        fieldIndex = 0;
        print(groundIndex);
        layerMask = LayerMask.GetMask("FieldCollider");
    }
    private void Update()
    {
        // Example: with 12 children and minCount 3, pieces 11 down to 3 fall (nine pieces), then
        // index 2 ends the cycle.
        if (groundIndex < fields[fieldIndex].minCount)
        {
            return;
        }
        waitTime -= Time.deltaTime;
        if (waitTime < 0)
        {
            // Flashing takes 2.4 s and the fall 4 s, so one break's decrement lands before the
            // next break starts 7 s later.
            waitTime = 7;
            StartCoroutine(BreakPart());
        }
    }
    IEnumerator BreakPart()
    {

        // The index comes from the child count only on the first break, starting with the last
        // child.
        if (!isInite)
        {
            isInite = true;
            groundIndex = fields[fieldIndex].groundParent.transform.childCount - 1;
        }
        MeshRenderer part = fields[fieldIndex].groundParent.transform.GetChild(groundIndex).GetComponent<MeshRenderer>();
        if (part != null)
        {
            // Two material slots are tinted, so each piece needs at least two materials.
            part.materials[0].DOColor(Color.red + Color.gray, 0.6f);
            part.materials[1].DOColor(Color.red + Color.gray, 0.6f);
            yield return new WaitForSeconds(0.6f);
            part.materials[0].DOColor(Color.white, 0.6f);
            part.materials[1].DOColor(Color.white, 0.6f);
            yield return new WaitForSeconds(0.6f);
            part.materials[0].DOColor(Color.red + Color.gray, 0.6f);
            part.materials[1].DOColor(Color.red + Color.gray, 0.6f);
            yield return new WaitForSeconds(0.6f);
            part.materials[0].DOColor(Color.white, 0.6f);
            part.materials[1].DOColor(Color.white, 0.6f);
            yield return new WaitForSeconds(0.6f);
        }
        fields[fieldIndex].groundParent.transform.GetChild(groundIndex).DOMoveY(-20, 4).SetEase(Ease.InQuad).OnComplete(
            () => { groundIndex--; }
            );
    }

    /// <summary>
    /// Flashes every coast piece at once, then after 2.5 s sinks the whole coast parent to 50 units
    /// below the origin over 5 s with speeding-up easing.
    /// </summary>
    public void SetDropCoast() {
        for (int i = 0; i < coastParent.transform.childCount; i++)
        {
            MeshRenderer part = coastParent.transform.GetChild(i).GetComponent<MeshRenderer>();
            StartCoroutine(DropCoast(part));

        }
        coastParent.transform.DOMove(Vector3.down * 50, 5).SetEase(Ease.InQuad).SetDelay(2.5f);
    }

    IEnumerator DropCoast(MeshRenderer part) {

        // Only renderers that exist and are enabled flash. The 0.6 s lead makes the last fade
        // start at 2.4 s, close to when the parent starts sinking.
        if (part != null && part.enabled)
        {
            yield return new WaitForSeconds(0.6f);
            part.materials[0].DOColor(Color.red + Color.gray, 0.6f);
            part.materials[1].DOColor(Color.red + Color.gray, 0.6f);
            yield return new WaitForSeconds(0.6f);
            part.materials[0].DOColor(Color.white, 0.6f);
            part.materials[1].DOColor(Color.white, 0.6f);
            yield return new WaitForSeconds(0.6f);
            part.materials[0].DOColor(Color.red + Color.gray, 0.6f);
            part.materials[1].DOColor(Color.red + Color.gray, 0.6f);
            yield return new WaitForSeconds(0.6f);
            part.materials[0].DOColor(Color.white, 0.6f);
            part.materials[1].DOColor(Color.white, 0.6f);
        }
    }
}
