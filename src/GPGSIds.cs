/*
 * The game's Play Games ids, as the Play Games setup generates them into the project: one constant
 * per achievement and leaderboard. An achievement's id is ACHIEVEMENT_ID_ and the two-digit slot that
 * GameServiceController's chain gives it, the same literal ids that GameManager passes.
 */
public static class GPGSIds
{
    /// <summary>
    /// Each constant is a compile-time const, so its string is copied into every place that uses
    /// it. The achievement slots run from 00 to 61 without a gap, and no two constants share a
    /// value. The five score constants take slots 00 to 04 in rising order of their suffix.
    /// </summary>
    public const string achievement_score_10 = "ACHIEVEMENT_ID_00";
    public const string achievement_score_15 = "ACHIEVEMENT_ID_01";
    public const string achievement_score_20 = "ACHIEVEMENT_ID_02";
    public const string achievement_score_25 = "ACHIEVEMENT_ID_03";
    public const string achievement_score_50 = "ACHIEVEMENT_ID_04";
    /// <summary>
    /// The level constants fill slots 05 to 40, but their suffixes do not rise with the slot. They
    /// come mostly in groups of five: 3, 8, 17, 24 and 43 sit in slots 05 to 09, then 4, 9, 18, 25
    /// and 44 sit in slots 10 to 14. A lookup must therefore use the constant name and never
    /// arithmetic on the level number.
    /// </summary>
    public const string achievement_level_3 = "ACHIEVEMENT_ID_05";
    public const string achievement_level_8 = "ACHIEVEMENT_ID_06";
    public const string achievement_level_17 = "ACHIEVEMENT_ID_07";
    public const string achievement_level_24 = "ACHIEVEMENT_ID_08";
    public const string achievement_level_43 = "ACHIEVEMENT_ID_09";
    public const string achievement_level_4 = "ACHIEVEMENT_ID_10";
    public const string achievement_level_9 = "ACHIEVEMENT_ID_11";
    public const string achievement_level_18 = "ACHIEVEMENT_ID_12";
    public const string achievement_level_25 = "ACHIEVEMENT_ID_13";
    public const string achievement_level_44 = "ACHIEVEMENT_ID_14";
    public const string achievement_level_5 = "ACHIEVEMENT_ID_15";
    public const string achievement_level_10 = "ACHIEVEMENT_ID_16";
    public const string achievement_level_19 = "ACHIEVEMENT_ID_17";
    public const string achievement_level_26 = "ACHIEVEMENT_ID_18";
    public const string achievement_level_45 = "ACHIEVEMENT_ID_19";
    public const string achievement_level_6 = "ACHIEVEMENT_ID_20";
    public const string achievement_level_13 = "ACHIEVEMENT_ID_21";
    public const string achievement_level_20 = "ACHIEVEMENT_ID_22";
    public const string achievement_level_27 = "ACHIEVEMENT_ID_23";
    public const string achievement_level_46 = "ACHIEVEMENT_ID_24";
    public const string achievement_level_11 = "ACHIEVEMENT_ID_25";
    public const string achievement_level_14 = "ACHIEVEMENT_ID_26";
    public const string achievement_level_21 = "ACHIEVEMENT_ID_27";
    public const string achievement_level_28 = "ACHIEVEMENT_ID_28";
    public const string achievement_level_47 = "ACHIEVEMENT_ID_29";
    public const string achievement_level_12 = "ACHIEVEMENT_ID_30";
    public const string achievement_level_15 = "ACHIEVEMENT_ID_31";
    public const string achievement_level_22 = "ACHIEVEMENT_ID_32";
    public const string achievement_level_29 = "ACHIEVEMENT_ID_33";
    public const string achievement_level_48 = "ACHIEVEMENT_ID_34";
    /// <summary>
    /// Slots 35 to 40 break the grouping: they hold levels 30 to 34 in order and then 49.
    /// </summary>
    public const string achievement_level_30 = "ACHIEVEMENT_ID_35";
    public const string achievement_level_31 = "ACHIEVEMENT_ID_36";
    public const string achievement_level_32 = "ACHIEVEMENT_ID_37";
    public const string achievement_level_33 = "ACHIEVEMENT_ID_38";
    public const string achievement_level_34 = "ACHIEVEMENT_ID_39";
    public const string achievement_level_49 = "ACHIEVEMENT_ID_40";
    /// <summary>
    /// The joker constants take slots 41 to 45 in rising order of suffix.
    /// </summary>
    public const string achievement_joker_2 = "ACHIEVEMENT_ID_41";
    public const string achievement_joker_5 = "ACHIEVEMENT_ID_42";
    public const string achievement_joker_10 = "ACHIEVEMENT_ID_43";
    public const string achievement_joker_20 = "ACHIEVEMENT_ID_44";
    public const string achievement_joker_25 = "ACHIEVEMENT_ID_45";
    /// <summary>
    /// The farming constants take slots 46 to 61. Their suffixes rise 5, 15, 25, 50 and then
    /// restart at 10, so two constants carry the suffix 50: achievement_farming_50 in slot 49 and
    /// achievement_farming_50_2 in slot 54. Each must be passed where its own slot is meant.
    /// </summary>
    public const string achievement_farming_5 = "ACHIEVEMENT_ID_46";
    public const string achievement_farming_15 = "ACHIEVEMENT_ID_47";
    public const string achievement_farming_25 = "ACHIEVEMENT_ID_48";
    public const string achievement_farming_50 = "ACHIEVEMENT_ID_49";
    /// <summary>
    /// From slot 50 the farming suffixes rise by ten up to 100 and then jump to 200 and 250 in the
    /// last two slots.
    /// </summary>
    public const string achievement_farming_10 = "ACHIEVEMENT_ID_50";
    public const string achievement_farming_20 = "ACHIEVEMENT_ID_51";
    public const string achievement_farming_30 = "ACHIEVEMENT_ID_52";
    public const string achievement_farming_40 = "ACHIEVEMENT_ID_53";
    public const string achievement_farming_50_2 = "ACHIEVEMENT_ID_54";
    public const string achievement_farming_60 = "ACHIEVEMENT_ID_55";
    public const string achievement_farming_70 = "ACHIEVEMENT_ID_56";
    public const string achievement_farming_80 = "ACHIEVEMENT_ID_57";
    public const string achievement_farming_90 = "ACHIEVEMENT_ID_58";
    public const string achievement_farming_100 = "ACHIEVEMENT_ID_59";
    public const string achievement_farming_200 = "ACHIEVEMENT_ID_60";
    public const string achievement_farming_250 = "ACHIEVEMENT_ID_61";
    /// <summary>
    /// The two leaderboard ids have their own numbering, LEADERBOARD_ID_ with slots 00 and 01. The
    /// shared 00 and 01 suffixes therefore never make a leaderboard id equal to an achievement id.
    /// </summary>
    public const string leaderboard_hioscores = "LEADERBOARD_ID_00";
    public const string leaderboard_playerlevels = "LEADERBOARD_ID_01";
}
