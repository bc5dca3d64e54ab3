/*
 * Moves the attached transform every late frame from the keyboard axes, left-mouse drags and the
 * scroll wheel, and draws on-screen buttons that raise or lower it or toggle oceanObj. Between
 * frames it keeps only mHaveDown, which makes a drag ignore the frame the button is pressed, so
 * the transform moves from the next frame on. The zoom branch depends on Camera.main: a
 * perspective camera moves this transform along world Y, and an orthographic one changes
 * orthographicSize.
 */
using UnityEngine;

public class EasyCameraSelf : MonoBehaviour
{
	public enum RotationAxes { MouseXAndY, MouseX, MouseY }

	public float speed = .01f;

	/// <summary>
	/// 选择 鼠标移动的 方向
	/// </summary>
	public RotationAxes axes = RotationAxes.MouseXAndY;

	//水平旋转的灵敏度
	public float sensitivityX = 15F;

	//垂直旋转的灵敏度
	public float sensitivityY = 15F;

	//沿 x轴旋转的最小度数
	public float minimumX = -360F;

	//沿 x轴旋转的最大度数
	public float maximumX = 360F;

	//沿y旋转的最小度数
	public float minimumY = -60F;

	//沿y旋转的最大度数
	public float maximumY = 60F;

	//开始拖拽
	bool mHaveDown;

	/// <summary>
	/// Hold the current frame's scaled mouse deltas while a drag is in progress.
	/// </summary>
	float x, y;

	public GameObject oceanObj;

	// Update is called once per frame
	void LateUpdate()
	{
        float v = UnityEngine.Input.GetAxis("Vertical");
        if (v>0)
        {
            // Cross(forward, right) is the transform's own up axis, for example (0,1,0) when it is
            // unrotated. Any positive input therefore moves it by exactly speed per frame, however
            // far the axis is pushed.
            transform.position += Vector3.Cross(transform.forward, transform.right) * speed;
        }
        else if (v<0)
        {
            transform.position -= Vector3.Cross(transform.forward, transform.right) * speed;
        }

        v = UnityEngine.Input.GetAxis("Horizontal");
        if (v>0)
        {
            transform.position += transform.right * speed;
        }
        else if (v<0)
        {
            transform.position  -=transform.right * speed;
        }

        #region  用户拽图施行
		if (UnityEngine.Input.GetMouseButton(0))
		{
			if (mHaveDown)
			{
				// Mouse X is applied to world X and Mouse Y to world Z, both negated. The content
				// under the cursor then appears to follow the drag on the ground plane, whatever
				// the camera's rotation.
				x = UnityEngine.Input.GetAxis("Mouse X") * speed;
				y = UnityEngine.Input.GetAxis("Mouse Y") * speed;
				transform.position += new Vector3(-x, 0, -y);
			}
			// The press frame only sets the flag, so the first Mouse X or Y delta after the button
			// goes down is not applied.
			if (!mHaveDown)
			{
				mHaveDown = true;
			}
        }
        if (UnityEngine.Input.GetMouseButtonUp(0))
        {
            mHaveDown = false;
        }

        #endregion

        #region 拉近 拉远镜头
        if (!UnityEngine.Camera.main.orthographic)
        {
            if (UnityEngine.Input.GetAxis("Mouse ScrollWheel") < 0.0f)
            {
                // Fixed steps of 22 world units per frame the wheel is turned: scrolling back
                // raises the transform and scrolling forward lowers it.
                transform.position += Vector3.up * 22;
            }
            if (UnityEngine.Input.GetAxis("Mouse ScrollWheel") > 0.0f)
            {
                transform.position -= Vector3.up * 22;
            }
        }
        else
        {
            if (UnityEngine.Input.GetAxis("Mouse ScrollWheel") < 0.0f)
            {
                // Changes the size by 4 per wheel frame with no limit; a larger size shows more of
                // the scene.
                UnityEngine.Camera.main.orthographicSize += 4;
            }
            if (UnityEngine.Input.GetAxis("Mouse ScrollWheel") > 0.0f)
            {
                UnityEngine.Camera.main.orthographicSize -= 4;
            }
        }
        #endregion
    }

    void Start()
	{
	}

	void OnEnable()
	{
	}

	/// <summary>
	/// 设置 两个 建
	/// </summary>
	void OnGUI()
	{
		// The first two buttons move along world Y by 33 units, which is coarser than the 22-unit
		// wheel step.
		if (GUI.Button(new Rect(0, 0, 200, 100), "放大"))
		{
			transform.position -= Vector3.up * 33;
		}
		if (GUI.Button(new Rect(0, 150, 200, 100), "缩小"))
		{
			transform.position += Vector3.up * 33;
		}
		if (GUI.Button(new Rect(0, 300, 200, 100), "关闭海水"))
		{
			// Toggles the assigned object's active state; nothing happens when none is assigned.
			if (oceanObj != null)
			{
				oceanObj.gameObject.SetActive(!oceanObj.gameObject.activeSelf);
			}
		}
	}
}
