/*
 * Places this object's world x and sets its local scale x and y from expression strings.
 * buildStack parses each non-empty string with CalcExpression.GetCalcStack and sets
 * hasInitedStack. CalcValues evaluates the stacks with GetValue, which returns 0 for every name.
 * Start builds and applies once; Update rebuilds when generateStack is set and reapplies every
 * frame.
 */
using System.Collections;
using UnityEngine;

public class UICalcExpression : MonoBehaviour
{
    public string positionXExpression = null;
    public string widthExpression = null;
    public string heightExpression = null;
    public bool generateStack = false;

    public bool hasInitedStack = false;

    public Transform[] anchors;
    private ArrayList heightExpressionStack = null;
    private ArrayList positionExpressionStack = null;
    public UIRoot root;
    private ArrayList widthExpressionStack = null;

    public void buildStack()
    {
        if (positionXExpression != null && positionXExpression.Length > 0)
            positionExpressionStack = CalcExpression.GetCalcStack(positionXExpression);
        else
            positionExpressionStack = null;
        if (widthExpression != null && widthExpression.Length > 0)
            widthExpressionStack = CalcExpression.GetCalcStack(widthExpression);
        else
            widthExpressionStack = null;
        if (heightExpression != null && heightExpression.Length > 0)
            heightExpressionStack = CalcExpression.GetCalcStack(heightExpression);
        else
            heightExpressionStack = null;

        // Marks the stacks as built so CalcObject does not parse this object again.
        hasInitedStack = true;
    }

    /// <summary>
    /// Builds and applies expressions on another object only if its stacks have not been built yet;
    /// objects without this component are ignored.
    /// </summary>
    private static void CalcObject(GameObject g)
    {
        UICalcExpression calc = g.GetComponent<UICalcExpression>();
        if (calc != null)
        {
            if (calc.hasInitedStack == false)
            {
                calc.buildStack();
                calc.CalcValues();
            }
        }
    }

    public void CalcValues()
    {
        if (positionExpressionStack != null)
        {
            float x = CalcExpression.Calc(positionExpressionStack, GetValue);

            // World position is rebuilt with the new x and the current y and z, so only x moves.
            Vector3 v = new Vector3(0, 0, 0);
            v.x = x;
            v.y = transform.position.y;
            v.z = transform.position.z;
            transform.position = v;
        }

        if (widthExpressionStack != null)
        {
            float width = CalcExpression.Calc(widthExpressionStack, GetValue);

            // Width and height are written into localScale, not into a pixel size.
            Vector3 s = transform.localScale;
            s.x = width;
            transform.localScale = s;
        }

        if (heightExpressionStack != null)
        {
            float height = CalcExpression.Calc(heightExpressionStack, GetValue);

            Vector3 s = transform.localScale;
            s.y = height;
            transform.localScale = s;
        }
    }

    /// <summary>
    /// Every name used in an expression resolves to 0.
    /// </summary>
    public float GetValue(string name)
    {
        return 0;
    }

    // Use this for initialization
    private void Start()
    {
        root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
        // The first Update parses the expressions again because of this flag.
        generateStack = true;

        positionExpressionStack = null;
        widthExpressionStack = null;
        heightExpressionStack = null;

        buildStack();
        CalcValues();
    }

    // Update is called once per frame
    private void Update()
    {
        if (generateStack)
        {
            buildStack();
            generateStack = false;
        }

        // Reapplied every frame, overwriting any other change to world x or to scale x and y.
        CalcValues();
    }
}
