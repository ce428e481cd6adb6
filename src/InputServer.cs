/*
 * Turns keyboard keys and device tilt into rope actions each frame. Each handler invokes its
 * callback if one is subscribed, then records the matching operation with PlayerbackService,
 * whether or not a callback ran. Awake publishes the most recently woken instance as the static
 * instance.
 */
using UnityEngine;

public class InputServer : MonoBehaviour
{
	///<summary>
	///缩
	/// </summary>
	public CallBack shrink;
	public CallBack unShrink;

	///<summary>
	///延长
	/// </summary>
	public CallBack Extend;
	public CallBack unExtend;

	///<summary>
	///射出
	/// </summary>
	public CallBack Shoot;
    public CallBack Shoot_left;

	///<summary>
	///打断
	/// </summary>
	public CallBack Break;

	///<summary>
	///摆动
	/// </summary>
	public CallBack<lineForceDir> swing;

	public static InputServer instance = null;
	void Awake ()
	{
		instance = this;
	}

	void Update ()
	{
        // GetKey fires every frame W is held, so shrink and its record repeat each frame, while S
        // uses GetKeyDown and fires once per press. Releasing either key records stay.
        if (Input.GetKey(KeyCode.W))
		{
			leftButtonDown ();
		}
        if (Input.GetKeyUp(KeyCode.W))
		{
			leftButtonUp ();
		}


        if (Input.GetKeyDown(KeyCode.S))
		{
			leftButtonDown2 ();
		}
        if (Input.GetKeyUp(KeyCode.S))
		{
			leftButtonUp2 ();
		}


        if (Input.GetKey(KeyCode.A))
		{
			swingEvent (lineForceDir.left);
		}
		
        if (Input.GetKeyUp(KeyCode.A))
		{
			swingEvent (lineForceDir.stop);
		}

        if (Input.GetKey(KeyCode.D))
		{
			swingEvent (lineForceDir.right);
		}
		
        if (Input.GetKeyUp(KeyCode.D))
		{
			swingEvent (lineForceDir.stop);
		}

        if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			rightButtonEventDown();
		}
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            rightButtonEventDown_left();
        }


        // Releasing either arrow calls Break, whichever arrow was pressed.
        if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow))
		{
			rightButtonEventUp();
		}

		// Runs after the keys every frame: tilt past ±0.2 on x picks a side, and anything in
		// between sends stop unless A or D holds a keyboard swing.
		if (Input.acceleration.x > 0.2f) {
			swingEvent (lineForceDir.right);
		} else if (Input.acceleration.x < -0.2f) {
			swingEvent (lineForceDir.left);
		} else if (!Input.GetKey (KeyCode.A) && !Input.GetKey (KeyCode.D)) {
			swingEvent (lineForceDir.stop);
		}
	}

	public void leftButtonDown ()
	{
		if (shrink != null)
			shrink ();

		PlayerbackService.getInstance().addOperationRecord(OperaType.shrink);
	}

	public void leftButtonUp ()
	{
		if (unShrink != null)
			unShrink ();

		PlayerbackService.getInstance().addOperationRecord(OperaType.stay);
	}

	public void leftButtonDown2 ()
	{
		if (Extend != null)
			Extend ();
		
		PlayerbackService.getInstance().addOperationRecord(OperaType.Extend);
	}

	public void leftButtonUp2 ()
	{
		if (unExtend != null)
			unExtend ();
		
        PlayerbackService.getInstance().addOperationRecord(OperaType.stay);
	}

	public void rightButtonEventDown ()
	{
		if (Shoot != null)
			Shoot ();
		
		PlayerbackService.getInstance().addOperationRecord(OperaType.Shoot);
	}

    public void rightButtonEventDown_left()
    {
        if (Shoot_left != null)
            Shoot_left();

        PlayerbackService.getInstance().addOperationRecord(OperaType.Shoot_left);
    }

    public void rightButtonEventUp ()
	{
		if (Break != null)
			Break ();

		
       PlayerbackService.getInstance().addOperationRecord(OperaType.Break);
	}

	public void swingEvent (lineForceDir forceState)
	{
        // While the game has not started or a recording is playing back, swing input is dropped
        // before any callback or record; the button handlers above have no such check.
        if (!GameLogicManager.instance.isStart || GameLogicManager.instance.currentGameModel == GameModel.playRecord_endless
            || GameLogicManager.instance.currentGameModel == GameModel.playRecord_mission)
            return;

        if (swing != null)
			swing (forceState);
		
		switch (forceState)
		{
			case lineForceDir.left:
				PlayerbackService.getInstance ().addOperationRecord (OperaType.swingLeft);
				break;
			case lineForceDir.right:
				PlayerbackService.getInstance ().addOperationRecord (OperaType.swingRight);
				break;
			case lineForceDir.stop:
				PlayerbackService.getInstance ().addOperationRecord (OperaType.swingStop);
				break;
		}
	}
}
