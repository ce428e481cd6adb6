/*
 * Named container holding at most one setting for each animation kind, with moveTypeList recording
 * which kinds are in use. AddAnimData creates a fresh setting and records its kind.
 * GetAnimMovementDataByUse returns a setting only when its kind is listed. RemoveAnimMovementData
 * clears both the setting and the list entry, and Kill stops the tweens of every listed kind.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AnimationItemData
{
	public AnimationItemData(){}
	public AnimationItemData(string animationName)
	{
		this.animationName = animationName;
	}
	
	public string animationName = string.Empty;
	public bool ignoreTimeScale;
	/// <summary>
	/// Lookups go through this list, so a setting assigned to its field without AddAnimData is not
	/// returned by GetAnimMovementDataByUse.
	/// </summary>
	public List<AnimationMovementType> moveTypeList = new List<AnimationMovementType>();
	
	/* Move data */
	[SerializeField]
	public MoveAnimData move;

	/* rotate data */
	[SerializeField]
	public RotateAnimData rotate;

	/* scale data */
	[SerializeField]
	public ScaleAnimData scale ;

	/* punch data*/
	[SerializeField]
	public PunchAnimData punch;

	/* shake data*/
	[SerializeField]
	public ShakeAnimData shake;

	/* color data*/
	[SerializeField]
	public ColorAnimData color;
	
	public void AddAnimData(AnimationMovementType movementType)
	{
		switch(movementType)
		{
		case AnimationMovementType.Move:
			// Adding a kind a second time replaces its setting with a new default one; the kind
			// stays listed once.
			this.move = new MoveAnimData();
			break;
			
		case AnimationMovementType.Rotate:
			this.rotate = new RotateAnimData();
			break;
			
		case AnimationMovementType.Scale:
			this.scale = new ScaleAnimData();
			break;

		case AnimationMovementType.Punch:
			this.punch = new PunchAnimData();
			break;

		case AnimationMovementType.Shake:
			this.shake = new ShakeAnimData();
			break;

		case AnimationMovementType.Color:
			this.color = new ColorAnimData();
			break;
		}

		if(!this.moveTypeList.Contains(movementType))
		{
			this.moveTypeList.Add(movementType);
		}
	}

	public bool isContains(AnimationMovementType movementType)
	{
		if(this.moveTypeList.Contains(movementType))
		{
			return true;
		}

		return false;
	}

	public AnimDataBase GetAnimMovementDataByUse(AnimationMovementType movementType)
	{
		if(this.moveTypeList.Contains(movementType))
		{
			switch(movementType)
			{
			case AnimationMovementType.Move:
				return this.move;

			case AnimationMovementType.Rotate:
				return this.rotate;

			case AnimationMovementType.Scale:
				return this.scale;

			case AnimationMovementType.Punch:
				return this.punch;

			case AnimationMovementType.Shake:
				return this.shake;

			case AnimationMovementType.Color:
				return this.color;
			}
		}

		return null;
	}

	public void RemoveAnimMovementData(AnimationMovementType movementType)
	{
		switch(movementType)
		{
		case AnimationMovementType.Move:
			this.move = null;
			break;
			
		case AnimationMovementType.Rotate:
			this.rotate = null;
			break;
			
		case AnimationMovementType.Scale:
			this.scale = null;
			break;

		case AnimationMovementType.Punch:
			this.punch = null;
			break;

		case AnimationMovementType.Shake:
			this.shake = null;
			break;

		case AnimationMovementType.Color:
			this.color = null;
			break;
		}

		if(this.moveTypeList.Contains(movementType))
		{
			// List.Remove drops only the first occurrence of the kind.
			this.moveTypeList.Remove(movementType);
		}
	}

    public void Kill()
    {
        for (int i = 0; i < moveTypeList.Count; i++)
        {
            AnimDataBase data = GetAnimMovementDataByUse(moveTypeList[i]);
            data.Stop();
        }
    }
}
