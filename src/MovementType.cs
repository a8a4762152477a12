/// <summary>
/// Shape movement levels; for OneMovingShape to FourMovingShapes the integer value equals the
/// moving-shape count.
/// </summary>
public enum MovementType
{
    NoMovement,
    OneMovingShape,
    TwoMovingShapes,
    ThreeMovingShapes,
    FourMovingShapes,
    AllShapesMoving
}
