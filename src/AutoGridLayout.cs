using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif


[ExecuteInEditMode]
[AddComponentMenu("Layout/Auto Grid Layout Group", 152)]

public class AutoGridLayout : GridLayoutGroup
{

    [SerializeField]
    private bool m_IsColumn;

    [SerializeField]
    private int m_Column = 1;
    [SerializeField]
    private int m_Row = 1;

    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();

        float columnCount = -1f;
        float rowCount = -1f;

        if (m_IsColumn)
        {
            columnCount = m_Column;
            if (columnCount <= 0f)
                columnCount = 1f;

            rowCount = Mathf.CeilToInt(transform.childCount / columnCount);
        }
        else {

            rowCount = m_Row;

            if (rowCount <= 0f)
                rowCount = 1f;

            columnCount = Mathf.CeilToInt(transform.childCount / rowCount);
        }


        float h = rectTransform.rect.height - (rowCount - 1) * spacing.y - (padding.top + padding.bottom);

        float w = rectTransform.rect.width - (columnCount - 1) * spacing.x - (padding.right + padding.left);

        Vector2 cellSize = new Vector2(w / columnCount, h / rowCount);

        this.cellSize = cellSize;
    }
}
