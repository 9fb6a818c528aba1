using UnityEngine;
using Xunit;

/// <summary>
/// The Garden's side buttons placed by the screen's aspect, and a Planter tool dragged by touch.
/// </summary>
public class LayoutAndToolTests : GameTest
{
	static Transform Child(string name, Transform parent, float x, float y)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		t.localPosition = new Vector3(x, y, 0f);
		return t;
	}

	[Fact]
	public void GardenSideButtonKeepsItsMarginBetweenTheAspectPositions()
	{
		// 1.4 lies 40% of the way from 4:3 to 3:2; the margin at 4:3 is 1000 * 2/3 - 460.
		Screen.width = 1400;
		Screen.height = 1000;
		Host.LoadScene("Garden");

		Assert.Equal(700f - (2000f / 3f - 460f), Host.Find("UI/RightButton").transform.localPosition.x, 2);
	}

	[Fact]
	public void DraggedHoeSpringsBackInsideItsCorners()
	{
		// One world unit a pixel.
		new GameObject("Camera").AddComponent<Camera>().orthographicSize = Screen.height / 2f;
		Transform area = new GameObject("Step").transform;
		GameObject go = Child("Hoe", area, 0f, 0f).gameObject;
		go.SetActive(false);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(100f, 100f, 1f);
		Hoe hoe = go.AddComponent<Hoe>();
		hoe.bottomLeftToolConstrain = Child("BottomLeft", area, -300f, -200f);
		hoe.topRightToolConstrain = Child("TopRight", area, 300f, 200f);
		hoe.soilParticleParent = go.transform;
		go.SetActive(true);

		UICamera.Press(go, new Vector2(512f, 384f));
		UICamera.Drag(new Vector2(400f, 50f));
		Assert.Equal(400f, go.transform.localPosition.x, 2);
		UICamera.Release();
		Assert.False(box.enabled);
		Host.Seconds(0.3f);

		Assert.Equal(250f, go.transform.localPosition.x, 2);
		Assert.Equal(50f, go.transform.localPosition.y, 2);
		Assert.True(box.enabled);
	}
}
