using UnityEngine;
/*
CREATE TABLE `legend_club_datas` (
  `id` int(11) NOT NULL,
  `name` varchar(64) NOT NULL,
  `description` varchar(1024) NULL,
  `level` INT NOT NULL DEFAULT 0,
  `emblem_id` int(11) NOT NULL,
  `formation_id` int(11) NOT NULL,
  `field_player_type` int(11) NOT NULL DEFAULT 0,
  `field_shirt_id` int(11) NOT NULL,
  `field_shirt_color_id` int(11) NOT NULL,
  `field_pants_id` int(11) NOT NULL,
  `field_pants_color_id` int(11) NOT NULL,
  `field_socks_id` int(11) NOT NULL,
  `field_socks_color_id` int(11) NOT NULL,
  `field_shoes_id` int(11) NOT NULL,
  `field_shoes_color_id` int(11) NOT NULL,
  `field_gloves_id` int(11) NOT NULL,
  `field_gloves_color_id` int(11) NOT NULL,
  `field_number_id` int(11) NOT NULL,
  `keeper_player_type` int(11) NOT NULL DEFAULT 0,
  `keeper_shirt_id` int(11) NOT NULL,
  `keeper_shirt_color_id` int(11) NOT NULL,
  `keeper_pants_id` int(11) NOT NULL,
  `keeper_pants_color_id` int(11) NOT NULL,
  `keeper_socks_id` int(11) NOT NULL,
  `keeper_socks_color_id` int(11) NOT NULL,
  `keeper_shoes_id` int(11) NOT NULL,
  `keeper_shoes_color_id` int(11) NOT NULL,
  `keeper_gloves_id` int(11) NOT NULL,
  `keeper_gloves_color_id` int(11) NOT NULL,
  `keeper_number_id` int(11) NOT NULL,
  `footballer_id1` int(11) NOT NULL,
  `footballer_id2` int(11) NOT NULL,
  `footballer_id3` int(11) NOT NULL,
  `footballer_id4` int(11) NOT NULL,
  `footballer_id5` int(11) NOT NULL,
  `footballer_id6` int(11) NOT NULL,
  `footballer_id7` int(11) NOT NULL,
  `footballer_id8` int(11) NOT NULL,
  `footballer_id9` int(11) NOT NULL,
  `footballer_id10` int(11) NOT NULL,
  `footballer_id_keeper` int(11) NOT NULL,
  PRIMARY KEY (`id`)
);
*/
public class LegendClubData
{
	/// <summary>
	/// One row of the legend_club_datas table above, column for column, plus the uniforms and
	/// strength that SetUpUniform and GetLegendCorrection build from it.
	/// </summary>
	public int id;
	public string name;
	public string description;
	public int level;
	public int emblem_id;
    //Field
	public PlayerAvatarType field_player_type;
	/// <summary>
	/// field_ columns feed field_uniform and keeper_ columns feed keeper_uniform; they have no
	/// effect on those objects until SetUpUniform runs.
	/// </summary>
	public int field_shirt_id;
	public int field_shirt_color_id;
	public int field_pants_id;
	public int field_pants_color_id;
	public int field_socks_id;
	public int field_socks_color_id;
	public int field_shoes_id;
	public int field_shoes_color_id;
	public int field_gloves_id;
	public int field_gloves_color_id;
	public int field_number_id;
    //Keeper
	public PlayerAvatarType keeper_player_type;
	public int keeper_shirt_id;
	public int keeper_shirt_color_id;
	public int keeper_pants_id;
	public int keeper_pants_color_id;
	public int keeper_socks_id;
	public int keeper_socks_color_id;
	public int keeper_shoes_id;
	public int keeper_shoes_color_id;
	public int keeper_gloves_id;
	public int keeper_gloves_color_id;
	public int keeper_number_id;
	
	/// <summary>
	/// Read by GetLegendCorrection: ids 1 to 10 are scored with outfield stats,
	/// footballer_id_keeper with goalkeeping stats.
	/// </summary>
	public int footballer_id1;
	public int footballer_id2;
	public int footballer_id3;
	public int footballer_id4;
	public int footballer_id5;
	public int footballer_id6;
	public int footballer_id7;
	public int footballer_id8;
	public int footballer_id9;
	public int footballer_id10;
	public int footballer_id_keeper;
	
	
	/// <summary>
	/// Both stay null until SetUpUniform runs.
	/// </summary>
	public UniformAvatarInfomation field_uniform;
	public UniformAvatarInfomation keeper_uniform;
	/// <summary>
	/// Stays 0 until GetLegendCorrection runs; it is the only output of that method.
	/// </summary>
	public int LegendPlayerPow;
	
	/// <summary>
	/// Builds fresh uniform objects from the flat columns. Calling it again replaces the earlier
	/// objects, so column changes show only after another call.
	/// </summary>
	public void SetUpUniform()
	{
		//Field
    	this.field_uniform = new UniformAvatarInfomation();
		field_uniform.player_type = field_player_type;
		field_uniform.shirt_id = field_shirt_id;
		field_uniform.shirt_color_id = field_shirt_color_id;
		field_uniform.pants_id = field_pants_id;
		field_uniform.pants_color_id = field_pants_color_id;
		field_uniform.socks_id = field_socks_id;
		field_uniform.socks_color_id = field_socks_color_id;
		field_uniform.shoes_id = field_shoes_id;
		field_uniform.shoes_color_id = field_shoes_color_id;
		field_uniform.gloves_id = field_gloves_id;
		field_uniform.gloves_color_id = field_gloves_color_id;
		field_uniform.number_id = field_number_id;
		//Keeper
    	this.keeper_uniform = new UniformAvatarInfomation();
		keeper_uniform.player_type = keeper_player_type;
		keeper_uniform.shirt_id = keeper_shirt_id;
		keeper_uniform.shirt_color_id = keeper_shirt_color_id;
		keeper_uniform.pants_id = keeper_pants_id;
		keeper_uniform.pants_color_id = keeper_pants_color_id;
		keeper_uniform.socks_id = keeper_socks_id;
		keeper_uniform.socks_color_id = keeper_socks_color_id;
		keeper_uniform.shoes_id = keeper_shoes_id;
		keeper_uniform.shoes_color_id = keeper_shoes_color_id;
		keeper_uniform.gloves_id = keeper_gloves_id;
		keeper_uniform.gloves_color_id = keeper_gloves_color_id;
		keeper_uniform.number_id = keeper_number_id;
	}
	//✕クラブ総戦力
	//✕サブフォーメーション戦力
	public void GetLegendCorrection()
	{
		// Returns nothing. The sum of ten outfield players and one keeper is stored in
		// LegendPlayerPow, so that call must come before the field is read.
		int pow = 0;
       	PcFootballerData footballer = null;
    	footballer = PcFootballerDataManager.GetPcFootBaller(this.footballer_id1);
     	// Each outfield player adds nine stats: kick, heading, finish, assist, control, defense,
     	// speed, toughness, stamina. E.g. all nine at 10 add 90, so ten such players add 900.
     	pow += footballer.kick + footballer.heading + footballer.finish + footballer.assist + footballer.control + footballer.defense + footballer.speed + footballer.toughness + footballer.stamina;  
       	footballer = null;  
    	footballer = PcFootballerDataManager.GetPcFootBaller(this.footballer_id2);
     	pow += footballer.kick + footballer.heading + footballer.finish + footballer.assist + footballer.control + footballer.defense + footballer.speed + footballer.toughness + footballer.stamina;  
       	footballer = null;  
    	footballer = PcFootballerDataManager.GetPcFootBaller(this.footballer_id3);
     	pow += footballer.kick + footballer.heading + footballer.finish + footballer.assist + footballer.control + footballer.defense + footballer.speed + footballer.toughness + footballer.stamina;  
       	footballer = null;  
    	footballer = PcFootballerDataManager.GetPcFootBaller(this.footballer_id4);
     	pow += footballer.kick + footballer.heading + footballer.finish + footballer.assist + footballer.control + footballer.defense + footballer.speed + footballer.toughness + footballer.stamina;  
       	footballer = null;  
    	footballer = PcFootballerDataManager.GetPcFootBaller(this.footballer_id5);
     	pow += footballer.kick + footballer.heading + footballer.finish + footballer.assist + footballer.control + footballer.defense + footballer.speed + footballer.toughness + footballer.stamina;  
       	footballer = null;  
    	footballer = PcFootballerDataManager.GetPcFootBaller(this.footballer_id6);
     	pow += footballer.kick + footballer.heading + footballer.finish + footballer.assist + footballer.control + footballer.defense + footballer.speed + footballer.toughness + footballer.stamina;  
       	footballer = null;  
    	footballer = PcFootballerDataManager.GetPcFootBaller(this.footballer_id7);
     	pow += footballer.kick + footballer.heading + footballer.finish + footballer.assist + footballer.control + footballer.defense + footballer.speed + footballer.toughness + footballer.stamina;  
       	footballer = null;  
    	footballer = PcFootballerDataManager.GetPcFootBaller(this.footballer_id8);
     	pow += footballer.kick + footballer.heading + footballer.finish + footballer.assist + footballer.control + footballer.defense + footballer.speed + footballer.toughness + footballer.stamina;  
       	footballer = null;  
    	footballer = PcFootballerDataManager.GetPcFootBaller(this.footballer_id9);
     	pow += footballer.kick + footballer.heading + footballer.finish + footballer.assist + footballer.control + footballer.defense + footballer.speed + footballer.toughness + footballer.stamina;  
       	footballer = null;  
    	footballer = PcFootballerDataManager.GetPcFootBaller(this.footballer_id10);
     	pow += footballer.kick + footballer.heading + footballer.finish + footballer.assist + footballer.control + footballer.defense + footballer.speed + footballer.toughness + footballer.stamina;  
       	footballer = null;
        footballer = PcFootballerDataManager.GetPcFootBaller(this.footballer_id_keeper);
     	// The keeper counts only jump, toughness, saving, stamina and defense. E.g. five stats at
     	// 10 add 50, giving 950 with the outfield example.
     	pow += footballer.jump + footballer.toughness + footballer.saving + footballer.stamina + footballer.defense; 
		
		// 確定したので、プロパティにいれておく。
		this.LegendPlayerPow = pow;
	}
}
