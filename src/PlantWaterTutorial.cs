using UnityEngine;

/// <summary>
/// The expanded plot overlay's planting and watering lesson: a dark layer over the overlay, a
/// message and a tap on the seedling button until the plot is full, then a message and a tap on
/// the water button until every bud blooms. Only the first lesson shows the messages.
/// </summary>
public class PlantWaterTutorial : MonoBehaviour
{
	public delegate void SeedlingCompleted();
	public delegate void WaterCompleted();
	public SeedlingCompleted seedlingCompleted;
	public WaterCompleted waterCompleted;

	public GameObject seedlingMessage;
	public Tap tapSeedling;
	public GameObject waterMessage;
	public Tap tapAndDragWateringPail;

	private bool showMessages = true;

	public void Enable()
	{
		gameObject.SetActive(true);
		seedlingMessage.SetActive(false);
		tapSeedling.gameObject.SetActive(false);
		waterMessage.SetActive(false);
		tapAndDragWateringPail.gameObject.SetActive(false);
	}

	/// <summary>
	/// Ends the lesson once every bud has bloomed, and fires waterCompleted.
	/// </summary>
	public void Disable()
	{
		if (!IsEnabled())
		{
			return;
		}

		gameObject.SetActive(false);

		if (waterCompleted != null)
		{
			waterCompleted();
		}
	}

	public bool IsEnabled()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// Moves the object to the given depth from the dark layer, keeping its x and y: negative values
	/// bring it in front of the layer, positive ones put it behind.
	/// </summary>
	public void SendToFront(GameObject target, int z)
	{
		Vector3 position = target.transform.position;
		position.z = gameObject.transform.position.z + z;
		target.transform.position = position;
	}

	public void DisableMessages()
	{
		showMessages = false;
	}

	public void PrepareSeedlingMessage()
	{
		showMessages = true;
	}

	public void ShowSeedlingMessage()
	{
		seedlingMessage.SetActive(showMessages);
		ShowTapSeedling();
	}

	public void ShowTapSeedling()
	{
		tapSeedling.Show();
		tapSeedling.Animate(0.5f, 0.1f, 0.6f);
	}

	public void HideTapSeedling()
	{
		tapSeedling.gameObject.SetActive(false);
	}

	public void PlantUsed()
	{
		seedlingMessage.SetActive(false);
	}

	/// <summary>
	/// The plot is full: planting is done, and the lesson moves on to the watering pail.
	/// </summary>
	public void ShowWaterMessage()
	{
		waterMessage.SetActive(showMessages);
		tapAndDragWateringPail.Show();
		tapAndDragWateringPail.Animate(0.5f, 0.1f, 0.6f);

		if (seedlingCompleted != null)
		{
			seedlingCompleted();
		}
	}

	/// <summary>
	/// The pail was picked up, so the message has done its job.
	/// </summary>
	public void WaterUsed()
	{
		waterMessage.SetActive(false);
	}

	public void HideTapAndDragWateringPail()
	{
		tapAndDragWateringPail.gameObject.SetActive(false);
	}
}
