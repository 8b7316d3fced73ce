/*
 * Renders one leaderboard row through TextMesh labels and a sprite avatar. Start blanks the
 * labels. show copies a User profile into the row's own fields and then fills the labels, while
 * show2 fills them from fields already set. Both then request the Facebook picture for id, and the
 * callback sets the avatar and caches it in ava for ShowDetailUser.
 */
using Facebook.Unity;
using UnityEngine;

public class leaderboad : MonoBehaviour
{
	public int score;
	public string username;
	public int sumstart;
	public int highwave;
	public string id;
	public int level;
	public string power;
	public string limit;
	public string powercombat;
	public int spaceship;

	public TextMesh name;
	public TextMesh star;
	public TextMesh Endlesss;
	public TextMesh Level;
	public SpriteRenderer avatar;
	public Sprite ava;
	public User profile = new User();

	private void Start()
	{
		// If show runs before this Start, the labels it filled are cleared here.
		name.text = string.Empty;
		star.text = string.Empty;
		Endlesss.text = string.Empty;
		Level.text = string.Empty;
	}

	public void show2()
	{
		name.text = username;
		star.text = sumstart.ToString();
		Endlesss.text = highwave.ToString();
		Level.text = level.ToString();
		Setimagewithid(id);
	}

	public void show()
	{
		// profile starts as an empty User, so this branch is skipped only when profile was set to
		// null.
		if (profile != null)
		{
			username = profile.n;
			sumstart = profile.d;
			highwave = profile.b;
			level = profile.c;
			id = profile.k;
			limit = profile.f.ToString();
			power = profile.g.ToString();
			spaceship = profile.h;
			// Combat power is shown as ten times e, e.g. e = 7 gives the text 70.
			powercombat = (profile.e * 10).ToString();
			name.text = username;
			star.text = sumstart.ToString();
			Endlesss.text = highwave.ToString();
			Level.text = level.ToString();
			Setimagewithid(id);
		}
		else
		{
			Debug.Log("gai tri NUll");
		}
	}

	public void Setimagewithid(string id)
	{
		FB.API(Getpicture(id, 111, 111), HttpMethod.GET, delegate(IGraphResult result)
		{
			if (result.Error != null)
			{
				Debug.LogError(result.Error + ": for friend " + id);
			}
			else if (result.Texture == null)
			{
				Debug.Log("LoadFriendImg: No Texture returned");
			}
			else if (result.Texture != null)
			{
				// The sprite is built from a 100-by-100 rect starting at the texture's bottom-left
				// corner.
				Sprite sprite = Sprite.Create(result.Texture, new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
				avatar.sprite = sprite;
				ava = sprite;
			}
		});
	}

	/// <summary>
	/// Same path builder as LevelItem.Getpicture, e.g. id 42 at 111x111 gives
	/// /42/picture?g&amp;width=111&amp;height=111.
	/// </summary>
	public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
	{
		string text = string.Format("/{0}/picture", facebookID);
		string text2 = ((!width.HasValue) ? string.Empty : ("&width=" + width));
		text2 += ((!height.HasValue) ? string.Empty : ("&height=" + height));
		text2 += ((type == null) ? string.Empty : ("&type=" + type));
		if (onlyURL)
		{
			text2 += "&redirect=false";
		}
		if (text2 != string.Empty)
		{
			text = text + "?g" + text2;
		}
		return text;
	}
}
