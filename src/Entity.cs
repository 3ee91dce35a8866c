/*
 * A thin helper over this object's transform and tk2dSprite. It keeps horizontal and vertical
 * speeds, a sprite id and an alive flag. The position setters change local x and y and keep z. The
 * bounds checks read world position.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
	private float speedX;

	private float speedY;

	private int spriteId;

	private bool isAlive;


	protected void Start()
	{
	}

	public void die()
	{
		// isAlive is only written in this class. No member here reads it.
		isAlive = false;
	}

	public void setAlive()
	{
		isAlive = true;
	}

	public void setRotation(float pAngle)
	{
		Vector3 localEulerAngles = this.gameObject.transform.localEulerAngles;
		this.gameObject.transform.localEulerAngles = new Vector3(localEulerAngles.x, localEulerAngles.y, pAngle);
	}

	public void setPosition(float pX, float pY)
	{
		Vector3 localPosition = this.gameObject.transform.localPosition;
		this.gameObject.transform.localPosition = new Vector3(pX, pY, localPosition.z);
	}

	public void setMovementTemp(float pX, float pY)
	{
		Vector3 localPosition = this.gameObject.transform.localPosition;
		// Moves by a relative offset, for example (2, -1) from (5, 5) gives (7, 4).
		float newX = localPosition.x + pX;
		float newY = localPosition.y + pY;
		this.gameObject.transform.localPosition = new Vector3(newX, newY, localPosition.z);
	}

	public bool isOutOfBound()
	{
		Vector3 position = this.gameObject.transform.position;
		// Uses world position against a box from 0 to SCREEN_WIDTH and 0 to SCREEN_HEIGHT. An
		// object exactly on an edge is still inside.
		return position.x < 0f || position.x > Constant.SCREEN_WIDTH || position.y > Constant.SCREEN_HEIGHT || position.y < 0f;
	}

	public bool isEnemyOutOfBound()
	{
		Vector3 position = this.gameObject.transform.position;
		// Only the bottom edge counts for enemies.
		return position.y < 0f;
	}

	public float getX()
	{
		return this.gameObject.transform.localPosition.x;
	}

	public void setX(float pX)
	{
		Vector3 localPosition = this.gameObject.transform.localPosition;
		this.gameObject.transform.localPosition = new Vector3(pX, localPosition.y, localPosition.z);
	}

	public void setY(float pY)
	{
		Vector3 localPosition = this.gameObject.transform.localPosition;
		this.gameObject.transform.localPosition = new Vector3(localPosition.x, pY, localPosition.z);
	}

	public float getY()
	{
		return this.gameObject.transform.localPosition.y;
	}

	public float SpeedX
	{
		get
		{
			return this.speedX;
		}
		set
		{
			this.speedX = value;
		}
	}

	public float SpeedY
	{
		get
		{
			return this.speedY;
		}
		set
		{
			this.speedY = value;
		}
	}

	public int SpriteId
	{
		get
		{
			// Returns the cached id, not the sprite's current id, so a SpriteName change is not
			// reflected here.
			return this.spriteId;
		}
		set
		{
			this.spriteId = value;
			// Also pushes the id to the tk2dSprite on the same object, which is expected to exist.
			this.gameObject.GetComponent<tk2dSprite>().spriteId = value;
		}
	}

	public string SpriteName
	{
		get
		{
			tk2dSprite sprite = this.gameObject.GetComponent<tk2dSprite>();
			// Reads the name from the sprite's current definition, so it reflects SpriteId
			// changes.
			return sprite.GetCurrentSpriteDef().name;
		}
		set
		{
			tk2dSprite sprite = this.gameObject.GetComponent<tk2dSprite>();
			sprite.SetSprite(value);
		}
	}
}
