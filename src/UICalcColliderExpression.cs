/*
 * Sets the BoxCollider's center x and y and size x and y from four expression strings. buildStack
 * turns each non-empty string into a stack with CalcExpression.GetCalcStack, and a null or empty
 * string gives a null stack, which leaves that value untouched. CalcValues evaluates each stack
 * with GetValue as the name resolver and writes the result into the collider. Start builds and
 * applies once; Update rebuilds the stacks when generateStack is set and reapplies them every
 * frame.
 */
using System.Collections;
using UnityEngine;

public class UICalcColliderExpression : MonoBehaviour
{
    /// <summary>
    /// Each expression string is paired with the parsed stack field below it; only the stacks are
    /// read each frame.
    /// </summary>
    public string colliderHeightExpression = null;
    private ArrayList colliderHeightExpressionStack = null;
    public string colliderWidthExpression = null;
    private ArrayList colliderWidthExpressionStack = null;
    public string colliderXExpression = null;
    private ArrayList colliderXExpressionStack = null;
    public string colliderYExpression = null;
    private ArrayList colliderYExpressionStack = null;
    public bool generateStack = false;

    public Transform[] anchors;
    public UIRoot root;

    private void buildStack()
    {
        // Each axis is parsed on its own, so an empty X expression does not stop Y, width or
        // height from being set.
        if (colliderXExpression != null && colliderXExpression.Length > 0)
            colliderXExpressionStack = CalcExpression.GetCalcStack(colliderXExpression);
        else
            colliderXExpressionStack = null;
        if (colliderYExpression != null && colliderYExpression.Length > 0)
            colliderYExpressionStack = CalcExpression.GetCalcStack(colliderYExpression);
        else
            colliderYExpressionStack = null;

        if (colliderWidthExpression != null && colliderWidthExpression.Length > 0)
            colliderWidthExpressionStack = CalcExpression.GetCalcStack(colliderWidthExpression);
        else
            colliderWidthExpressionStack = null;
        if (colliderHeightExpression != null && colliderHeightExpression.Length > 0)
            colliderHeightExpressionStack = CalcExpression.GetCalcStack(colliderHeightExpression);
        else
            colliderHeightExpressionStack = null;
    }

    /// <summary>
    /// Needs a BoxCollider on this object whenever any stack is non-null; each result replaces one
    /// component and keeps the rest.
    /// </summary>
    private void CalcValues()
    {
        if (colliderXExpressionStack != null)
        {
            float x = CalcExpression.Calc(colliderXExpressionStack, GetValue);

            BoxCollider bc = GetComponent<BoxCollider>();
            Vector3 c = bc.center;
            // Only center.x changes; center.y and center.z keep their current values.
            c.x = x;
            bc.center = c;
        }

        if (colliderYExpressionStack != null)
        {
            float y = CalcExpression.Calc(colliderYExpressionStack, GetValue);

            BoxCollider bc = GetComponent<BoxCollider>();
            Vector3 c = bc.center;
            c.y = y;
            bc.center = c;
        }

        if (colliderWidthExpressionStack != null)
        {
            float width = CalcExpression.Calc(colliderWidthExpressionStack, GetValue);

            BoxCollider bc = GetComponent<BoxCollider>();
            Vector3 s = bc.size;
            // Width goes to size.x; height goes to size.y below, and size.z is never changed.
            s.x = width;
            bc.size = s;
        }

        if (colliderHeightExpressionStack != null)
        {
            float height = CalcExpression.Calc(colliderHeightExpressionStack, GetValue);

            BoxCollider bc = GetComponent<BoxCollider>();
            Vector3 s = bc.size;
            s.y = height;
            bc.size = s;
        }
    }

    /// <summary>
    /// Every name used in an expression resolves to 0 here; anchors and root are not consulted.
    /// </summary>
    public float GetValue(string name)
    {
        return 0;
    }

    // Use this for initialization
    private void Start()
    {
        root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();

        // Setting the flag here makes the first Update parse the expressions a second time.
        generateStack = true;
        buildStack();
        CalcValues();
    }

    // Update is called once per frame
    private void Update()
    {
        // Setting generateStack in the inspector re-parses the strings once after they are edited.
        if (generateStack)
        {
            buildStack();
            generateStack = false;
        }

        // Runs every frame, so any other change to the collider's center or size on these axes is
        // overwritten.
        CalcValues();
    }
}
