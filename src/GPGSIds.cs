/// <summary>
/// Holds string constants for leaderboard and achievement identifiers, looked up by member name;
/// every member except achievement_ is a leaderboard ID, and they appear in no numeric order, so
/// the suffixes carry no ordering meaning. Because the members are const, the compiler copies each
/// value into every assembly that uses it, so changing a value takes effect only after those
/// callers are rebuilt. The values are plain strings with no check of any kind, so a caller gets
/// back exactly the text written here.
/// </summary>
public static class GPGSIds
{
	public const string leaderboard_42 = "YOUR_LEADERBOARD_ID_42";
	public const string leaderboard_43 = "YOUR_LEADERBOARD_ID_43";
	public const string leaderboard_44 = "YOUR_LEADERBOARD_ID_44";
	public const string leaderboard_45 = "YOUR_LEADERBOARD_ID_45";
	public const string leaderboard_46 = "YOUR_LEADERBOARD_ID_46";
	public const string leaderboard_47 = "YOUR_LEADERBOARD_ID_47";
	public const string leaderboard_48 = "YOUR_LEADERBOARD_ID_48";
	public const string leaderboard_49 = "YOUR_LEADERBOARD_ID_49";
	public const string leaderboard_310 = "YOUR_LEADERBOARD_ID_310";
	public const string leaderboard_311 = "YOUR_LEADERBOARD_ID_311";
	public const string leaderboard_312 = "YOUR_LEADERBOARD_ID_312";
	public const string leaderboard_313 = "YOUR_LEADERBOARD_ID_313";
	public const string leaderboard_314 = "YOUR_LEADERBOARD_ID_314";
	public const string leaderboard_315 = "YOUR_LEADERBOARD_ID_315";
	public const string leaderboard_316 = "YOUR_LEADERBOARD_ID_316";
	public const string leaderboard_317 = "YOUR_LEADERBOARD_ID_317";
	public const string leaderboard_318 = "YOUR_LEADERBOARD_ID_318";
	public const string leaderboard_319 = "YOUR_LEADERBOARD_ID_319";
	public const string leaderboard_51 = "YOUR_LEADERBOARD_ID_51";
	public const string achievement_ = "YOUR_ACHIEVEMENT_ID";
	public const string leaderboard_53 = "YOUR_LEADERBOARD_ID_53";
	public const string leaderboard_54 = "YOUR_LEADERBOARD_ID_54";
	public const string leaderboard_55 = "YOUR_LEADERBOARD_ID_55";
	public const string leaderboard_56 = "YOUR_LEADERBOARD_ID_56";
	public const string leaderboard_57 = "YOUR_LEADERBOARD_ID_57";
	public const string leaderboard_58 = "YOUR_LEADERBOARD_ID_58";
	public const string leaderboard_59 = "YOUR_LEADERBOARD_ID_59";
	public const string leaderboard_320 = "YOUR_LEADERBOARD_ID_320";
	public const string leaderboard_52 = "YOUR_LEADERBOARD_ID_52";
	public const string leaderboard_210 = "YOUR_LEADERBOARD_ID_210";
	public const string leaderboard_211 = "YOUR_LEADERBOARD_ID_211";
	public const string leaderboard_212 = "YOUR_LEADERBOARD_ID_212";
	public const string leaderboard_213 = "YOUR_LEADERBOARD_ID_213";
	public const string leaderboard_214 = "YOUR_LEADERBOARD_ID_214";
	public const string leaderboard_215 = "YOUR_LEADERBOARD_ID_215";
	public const string leaderboard_216 = "YOUR_LEADERBOARD_ID_216";
	public const string leaderboard_217 = "YOUR_LEADERBOARD_ID_217";
	public const string leaderboard_218 = "YOUR_LEADERBOARD_ID_218";
	public const string leaderboard_219 = "YOUR_LEADERBOARD_ID_219";
	public const string leaderboard_519 = "YOUR_LEADERBOARD_ID_519";
	public const string leaderboard_410 = "YOUR_LEADERBOARD_ID_410";
	public const string leaderboard_411 = "YOUR_LEADERBOARD_ID_411";
	public const string leaderboard_412 = "YOUR_LEADERBOARD_ID_412";
	public const string leaderboard_413 = "YOUR_LEADERBOARD_ID_413";
	public const string leaderboard_220 = "YOUR_LEADERBOARD_ID_220";
	public const string leaderboard_1 = "YOUR_LEADERBOARD_ID_1";
	public const string leaderboard_2 = "YOUR_LEADERBOARD_ID_2";
	public const string leaderboard_3 = "YOUR_LEADERBOARD_ID_3";
	public const string leaderboard_4 = "YOUR_LEADERBOARD_ID_4";
	public const string leaderboard_112 = "YOUR_LEADERBOARD_ID_112";
	public const string leaderboard_113 = "YOUR_LEADERBOARD_ID_113";
	public const string leaderboard_114 = "YOUR_LEADERBOARD_ID_114";
	public const string leaderboard_115 = "YOUR_LEADERBOARD_ID_115";
	public const string leaderboard_116 = "YOUR_LEADERBOARD_ID_116";
	public const string leaderboard_117 = "YOUR_LEADERBOARD_ID_117";
	public const string leaderboard_118 = "YOUR_LEADERBOARD_ID_118";
	public const string leaderboard_119 = "YOUR_LEADERBOARD_ID_119";
	public const string leaderboard_110 = "YOUR_LEADERBOARD_ID_110";
	public const string leaderboard_111 = "YOUR_LEADERBOARD_ID_111";
	public const string leaderboard_120 = "YOUR_LEADERBOARD_ID_120";
	public const string leaderboard_11 = "YOUR_LEADERBOARD_ID_11";
	public const string leaderboard_12 = "YOUR_LEADERBOARD_ID_12";
	public const string leaderboard_13 = "YOUR_LEADERBOARD_ID_13";
	public const string leaderboard_14 = "YOUR_LEADERBOARD_ID_14";
	public const string leaderboard_15 = "YOUR_LEADERBOARD_ID_15";
	public const string leaderboard_16 = "YOUR_LEADERBOARD_ID_16";
	public const string leaderboard_17 = "YOUR_LEADERBOARD_ID_17";
	public const string leaderboard_18 = "YOUR_LEADERBOARD_ID_18";
	public const string leaderboard_19 = "YOUR_LEADERBOARD_ID_19";
	public const string leaderboard_510 = "YOUR_LEADERBOARD_ID_510";
	public const string leaderboard_511 = "YOUR_LEADERBOARD_ID_511";
	public const string leaderboard_512 = "YOUR_LEADERBOARD_ID_512";
	public const string leaderboard_513 = "YOUR_LEADERBOARD_ID_513";
	public const string leaderboard_514 = "YOUR_LEADERBOARD_ID_514";
	public const string leaderboard_515 = "YOUR_LEADERBOARD_ID_515";
	public const string leaderboard_516 = "YOUR_LEADERBOARD_ID_516";
	public const string leaderboard_21 = "YOUR_LEADERBOARD_ID_21";
	public const string leaderboard_22 = "YOUR_LEADERBOARD_ID_22";
	public const string leaderboard_23 = "YOUR_LEADERBOARD_ID_23";
	public const string leaderboard_24 = "YOUR_LEADERBOARD_ID_24";
	public const string leaderboard_25 = "YOUR_LEADERBOARD_ID_25";
	public const string leaderboard_26 = "YOUR_LEADERBOARD_ID_26";
	public const string leaderboard_27 = "YOUR_LEADERBOARD_ID_27";
	public const string leaderboard_28 = "YOUR_LEADERBOARD_ID_28";
	public const string leaderboard_29 = "YOUR_LEADERBOARD_ID_29";
	public const string leaderboard_517 = "YOUR_LEADERBOARD_ID_517";
	public const string leaderboard_518 = "YOUR_LEADERBOARD_ID_518";
	public const string leaderboard_420 = "YOUR_LEADERBOARD_ID_420";
	public const string leaderboard_520 = "YOUR_LEADERBOARD_ID_520";
	public const string leaderboard_31 = "YOUR_LEADERBOARD_ID_31";
	public const string leaderboard_32 = "YOUR_LEADERBOARD_ID_32";
	public const string leaderboard_33 = "YOUR_LEADERBOARD_ID_33";
	public const string leaderboard_34 = "YOUR_LEADERBOARD_ID_34";
	public const string leaderboard_35 = "YOUR_LEADERBOARD_ID_35";
	public const string leaderboard_36 = "YOUR_LEADERBOARD_ID_36";
	public const string leaderboard_37 = "YOUR_LEADERBOARD_ID_37";
	public const string leaderboard_38 = "YOUR_LEADERBOARD_ID_38";
	public const string leaderboard_39 = "YOUR_LEADERBOARD_ID_39";
	public const string leaderboard_414 = "YOUR_LEADERBOARD_ID_414";
	public const string leaderboard_415 = "YOUR_LEADERBOARD_ID_415";
	public const string leaderboard_416 = "YOUR_LEADERBOARD_ID_416";
	public const string leaderboard_417 = "YOUR_LEADERBOARD_ID_417";
	public const string leaderboard_418 = "YOUR_LEADERBOARD_ID_418";
	public const string leaderboard_419 = "YOUR_LEADERBOARD_ID_419";
	public const string leaderboard_ = "YOUR_LEADERBOARD_ID";
	public const string leaderboard_41 = "YOUR_LEADERBOARD_ID_41";
}
