/*
 * On Start, replaces this object's SpriteShapeController spline with a copy of another
 * controller's spline: points are first inserted at the source positions, then tangent mode, bevel
 * size and cutoff, corner and both tangents are copied point by point. With no source assigned the
 * component disables itself and copies nothing. As it runs in edit mode, the copy also happens
 * when Start fires in the editor.
 */
using UnityEngine;
using UnityEngine.U2D;

[ExecuteInEditMode]
public class CopyOtherSpriteShape : MonoBehaviour
{
    public SpriteShapeController shapeToCopy;

    SpriteShape shape;
    SpriteShapeController shapeController;

    // Start is called before the first frame update
    void Start()
    {
        shapeController = GetComponent<SpriteShapeController>();
        shape = shapeController.spriteShape;

        if (shapeToCopy == null)
        {
            enabled = false;
            return;
        }

        shapeController.spriteShape = shape;

        // Empties this spline so the result holds only the source's points.
        shapeController.spline.Clear();
        for (int i = 0; i < shapeController.spline.GetPointCount(); i++)
        {
            shapeController.spline.RemovePointAt(0);
        }
        shapeController.spline.Clear();

        
        // Inserting at ascending i appends the points in the source's order, so indexes match
        // between the two splines.
        for (int i = 0; i < shapeToCopy.spline.GetPointCount(); i++)
        {
            shapeController.spline.InsertPointAt(i, shapeToCopy.spline.GetPosition(i));
        }

        // A second pass is needed because InsertPointAt only sets position; the per-point
        // attributes are copied here using the matching indexes.
        for (int i = 0; i < shapeController.spline.GetPointCount(); i++)
        {
            shapeController.spline.SetPosition(i, shapeToCopy.spline.GetPosition(i));
            shapeController.spline.SetTangentMode(i, shapeToCopy.spline.GetTangentMode(i));
            shapeController.spline.SetBevelSize(i, shapeToCopy.spline.GetBevelSize(i));
            shapeController.spline.SetBevelCutoff(i, shapeToCopy.spline.GetBevelCutoff(i));
            shapeController.spline.SetCorner(i, shapeToCopy.spline.GetCorner(i));
            shapeController.spline.SetLeftTangent(i, shapeToCopy.spline.GetLeftTangent(i));
            shapeController.spline.SetRightTangent(i, shapeToCopy.spline.GetRightTangent(i));
        }
    }

    private void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
