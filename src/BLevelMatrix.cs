/// <summary>
/// Builds one level of a matrix tower.
/// </summary>
public class BLevelMatrix : BLevel
{
    private const string PATH_PREFAB = "DataDriven/Episode/Matrix/LevelMatrix";

    public BLevelMatrix(Entity.LevelMatrix levelMatrix) : base(levelMatrix, PATH_PREFAB)
    {
    }
}
