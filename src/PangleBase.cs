/// <summary>
/// Abstract base holding an SDK version string and delegates for starting initialization and
/// reporting success with a message.
/// </summary>
abstract public class PangleBase{

    protected PangleBase() {
    }

    public delegate void InitializeSDK(PangleInitializeCallBack callback);

    public delegate void PangleInitializeCallBack(bool success,string message);

    public const string PangleSdkVersion = "3.7.0.0";
}
