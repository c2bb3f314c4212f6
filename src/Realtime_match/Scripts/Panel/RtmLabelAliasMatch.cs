/*
 * Wraps a match panel's labels and cover objects in properties. Callers set and read player,
 * opponent and cost values as strings, ints or bools instead of handling labels directly. Every
 * getter reads the label text back, so it returns whatever was last shown.
 */
using UnityEngine;

public class RtmLabelAliasMatch : MonoBehaviour
{
	public Label mCupName;

	public Label mRegulationName;

	public Label mPlayerClubName;

	public Label mPlayerNickName;

	public Label mPlayerClubLevel;

	public Label mPlayerRecord;

	public Label mPlayerRank;

	public Label mEnemyClubName;

	public Label mEnemyNickName;

	public Label mEnemyClubLevel;

	public Label mEnemyRecord;

	public Label mEnemyRank;

	public Label mCurrentGameCost;

	public Label mNeededGameCost;

	public Label mAfterGameCost;

	public Label mLabelNeededGameCost;

	public GameObject mCantPlayMatchCap;

	public GameObject mAfterGameCostCap;

	public string CupName
	{
		set
		{
			this.mCupName.Text = value;
		}
	}

	public string RegulationName
	{
		set
		{
			this.mRegulationName.Text = value;
		}
	}

	public string PlayerClubName
	{
		get
		{
			return this.mPlayerClubName.Text;
		}
		set
		{
			this.mPlayerClubName.Text = value;
		}
	}

	public string PlayerNickName
	{
		get
		{
			return this.mPlayerNickName.Text;
		}
		set
		{
			this.mPlayerNickName.Text = value;
		}
	}

	public string PlayerClubLevel
	{
		get
		{
			return this.mPlayerClubLevel.Text;
		}
		set
		{
			this.mPlayerClubLevel.Text = value;
		}
	}

	public string PlayerRecord
	{
		get
		{
			return this.mPlayerRecord.Text;
		}
		set
		{
			this.mPlayerRecord.Text = value;
		}
	}

	public string PlayerRank
	{
		get
		{
			return this.mPlayerRank.Text;
		}
		set
		{
			this.mPlayerRank.Text = value;
		}
	}

	public string EnemyClubName
	{
		get
		{
			return this.mEnemyClubName.Text;
		}
		set
		{
			this.mEnemyClubName.Text = value;
		}
	}

	public string EnemyNickName
	{
		get
		{
			return this.mEnemyNickName.Text;
		}
		set
		{
			this.mEnemyNickName.Text = value;
		}
	}

	public string EnemyClubLevel
	{
		get
		{
			return this.mEnemyClubLevel.Text;
		}
		set
		{
			this.mEnemyClubLevel.Text = value;
		}
	}

	public string EnemyRecord
	{
		get
		{
			return this.mEnemyRecord.Text;
		}
		set
		{
			this.mEnemyRecord.Text = value;
		}
	}

	public string EnemyRank
	{
		get
		{
			return this.mEnemyRank.Text;
		}
		set
		{
			this.mEnemyRank.Text = value;
		}
	}

	/// <summary>
	/// Shown zero-padded to four digits, so 25 becomes "0025". The getter parses the text back with
	/// int.Parse, which throws if the label holds anything that is not a number.
	/// </summary>
	public int CurrentGameCost
	{
		get
		{
			return int.Parse(this.mCurrentGameCost.Text);
		}
		set
		{
			this.mCurrentGameCost.Text = string.Format("{0:d4}", value);
		}
	}

	/// <summary>
	/// Shown with a "- " prefix, so 30 becomes "- 30". The getter removes every "- " before
	/// parsing.
	/// </summary>
	public int NeededGameCost
	{
		get
		{
			return int.Parse(this.mNeededGameCost.Text.Replace("- ", string.Empty));
		}
		set
		{
			this.mNeededGameCost.Text = "- " + value;
		}
	}

	public int AfterGameCost
	{
		get
		{
			return int.Parse(this.mAfterGameCost.Text);
		}
		set
		{
			this.mAfterGameCost.Text = string.Format("{0:d4}", value);
		}
	}

	/// <summary>
	/// Shows or hides the cover object marking that the match cannot be played.
	/// </summary>
	public bool CantPlayMatchCapActive
	{
		set
		{
			this.mCantPlayMatchCap.SetActive(value);
		}
	}

	public bool AfterGameCostCapActive
	{
		set
		{
			this.mAfterGameCostCap.SetActive(value);
		}
	}

	/// <summary>
	/// Shows or hides the after-cost label itself, separately from its cap object.
	/// </summary>
	public bool AfterGameCostActive
	{
		set
		{
			this.mAfterGameCost.gameObject.SetActive(value);
		}
	}
}
