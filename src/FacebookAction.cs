using Facebook;

/// <summary>
/// One social call: Execute sends it through the SDK and Callback hands the answer to the
/// action's success delegate or its error text to fail.
/// </summary>
public abstract class FacebookAction {

	public ErrorCallack fail;
	public bool askedPermission;

	public abstract void Execute();

	protected abstract void Callback(FBResult result);

	public delegate void ErrorCallack(string error);
}
