/*
 * Fills one shop entry's title, description and cost labels from its inspector fields and from an
 * upgrade level saved in PlayerPrefs under levelName. Start looks up the three child labels and
 * reads the level once. FixedUpdate then rewrites the labels on every physics step, so Start must
 * have run first. itemType picks the layout: money items show the fixed shopCost string, and
 * upgrade types look up a gold price for the current level and may add a computed bonus. Any other
 * type shows the inspector cost.
 */
using UnityEngine;
[System.Serializable]
public class ShopItemsCtrl : MonoBehaviour
{
	public string itemType;
	public string levelName;
	public string title;
	public string description;
	public  float cost;
	public  string shopCost="$0.99";
	[HideInInspector]
	public  bool purchased;
	[HideInInspector]
	public  int level;
	UILabel titleLabel;
	UILabel descriptionLabel;
	UILabel costLabel;
	int upgradePercent;
	float multiplier=1;
	public virtual void Start()
	{
		titleLabel = (UILabel) this.transform.FindChild("Title").GetComponent(typeof(UILabel));
		descriptionLabel = (UILabel) this.transform.FindChild("Description").GetComponent(typeof(UILabel));
		costLabel = (UILabel) this.transform.FindChild("Cost").GetComponent(typeof(UILabel));
		// GetInt returns 0 when the key was never saved. The level is read only here, so a later
		// change appears only if something writes the public field.
		level = PlayerPrefs.GetInt(levelName);
	}

	public virtual void FixedUpdate()
	{
		switch (itemType)
		{
		case "moneyItem":
			titleLabel.text = title;
			descriptionLabel.text = description;
			costLabel.text = shopCost;
			break;
		case "health":
			// With multiplier at 1, level 3 shows 4. A level that is not in the table below leaves
			// cost at its previous value.
			upgradePercent = (int)(1 + level * multiplier);
			switch (level)
			{
			case 1:
				cost = 600;
				break;
			case 2:
				cost = 1200;
				break;
			case 3:
				cost = 2400;
				break;
			case 4:
				cost = 4800;
				break;
			}

			titleLabel.text = title + " LEVEL " + level;
			descriptionLabel.text = description + " " + upgradePercent + "!";
			costLabel.text = cost + " gold";
			break;
		case "powerDuration":
			upgradePercent = level;
			switch (level)
			{
			case 1:
				cost = 280;
				break;
			case 2:
				cost = 420;
				break;
			case 3:
				cost = 630;
				break;
			case 4:
				cost = 945;
				break;
			case 5:
				cost = 1400;
				break;
			case 6:
				cost = 2100;
				break;
			}

			titleLabel.text = title + " LEVEL " + level;
			descriptionLabel.text = description + " " + upgradePercent + " sec";
			costLabel.text = cost + " gold";
			break;
		case "powerRate":
			// Level 3 gives 5 * 3 = 15, which is shown as 15%.
			upgradePercent = (int)(5 * level * multiplier);
			switch (level)
			{
			case 1:
				cost = 280;
				break;
			case 2:
				cost = 420;
				break;
			case 3:
				cost = 630;
				break;
			case 4:
				cost = 945;
				break;
			case 5:
				cost = 1400;
				break;
			case 6:
				cost = 2100;
				break;
			}

			titleLabel.text = title + " LEVEL " + level;
			descriptionLabel.text = description + " " + upgradePercent + "%";
			costLabel.text = cost + " gold";
			break;
		case "lunchBox":
			switch (level)
			{
			case 1:
				cost = 320;
				break;
			case 2:
				cost = 480;
				break;
			case 3:
				cost = 720;
				break;
			case 4:
				cost = 1080;
				break;
			case 5:
				cost = 1620;
				break;
			case 6:
				cost = 2430;
				break;
			}

			titleLabel.text = title + " LEVEL " + level;
			descriptionLabel.text = description;
			costLabel.text = cost + " gold";
			break;
		default:
			titleLabel.text = title;
			descriptionLabel.text = description;
			costLabel.text = cost + " gold";
			break;
		}

	}

}
