/// <summary>
/// Declares delegate types that each take a single bool, float or int parameter.
/// </summary>
public delegate void BoolParamDelagate(bool _bool);

public delegate void FloatParamDelegate(float _float);

public delegate void IntParamDelegate(int _int);
