// 요청 하나에 대한 응답 콜백 (ProgressQuerryController.callbackList)
public class ProgressCallback
{
	public PID pid;
	public ProgressQuerryController.OnRecvDelegate onRecvCallback;

	public ProgressCallback(PID pid, ProgressQuerryController.OnRecvDelegate onRecvCallback)
	{
		this.pid = pid;
		this.onRecvCallback = onRecvCallback;
	}
}
