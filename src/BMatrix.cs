/*
 * Builds a matrix view from a Matrix entity: it instantiates the tower prefab, passes the title to
 * its CMatrix controller, then builds one BLevelMatrix child per level under the controller's
 * pageLevels object.
 */
using Entity;
using UnityEngine;

public class BMatrix : BaseBuilder{


    private Matrix matrix;

    private const string PATH_PREFAB_MATRIX = "DataDriven/Episode/Matrix/Tower";

    private CMatrix controller;

    public BMatrix(Matrix matrix)
    {
        this.matrix = matrix;
    }

	public override GameObject CreatePrefab(GameObject parent, string name, int depth = 1 , AnchorType anchorType=null)
    {
        prefab = instancePrefab(parent, PATH_PREFAB_MATRIX, true);
        prefab.name = name;
        controller = prefab.GetComponent<CMatrix>();

        controller.SetInfo(matrix.Title);

        // Children are named from a 1-based counter padded to two digits, so the first level
        // becomes "01" and the tenth "10".
        int i = 1;
        foreach (Entity.LevelMatrix levelMatrix in matrix.Levels)
        {
            new BLevelMatrix(levelMatrix).CreatePrefab(controller.pageLevels.gameObject, (i++).ToString("D2"));
        }

        return prefab;

    }

}
