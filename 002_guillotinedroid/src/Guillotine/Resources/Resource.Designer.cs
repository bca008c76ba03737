#pragma warning disable 1591

namespace guillotine.droid {
	
	
	public partial class Resource {
		
		/// <summary>Drawable resources</summary>
		public class Drawable {
			
			public const int abc_ab_share_pack_mtrl_alpha = 2131165190;
			
			public const int abc_action_bar_item_background_material = 2131165191;
			
			public const int abc_btn_borderless_material = 2131165192;
			
			public const int abc_btn_check_material = 2131165193;
			
			public const int abc_btn_check_material_anim = 2131165194;
			
			public const int abc_btn_check_to_on_mtrl_000 = 2131165195;
			
			public const int abc_btn_check_to_on_mtrl_015 = 2131165196;
			
			public const int abc_btn_colored_material = 2131165197;
			
			public const int abc_btn_default_mtrl_shape = 2131165198;
			
			public const int abc_btn_radio_material = 2131165199;
			
			public const int abc_btn_radio_material_anim = 2131165200;
			
			public const int abc_btn_radio_to_on_mtrl_000 = 2131165201;
			
			public const int abc_btn_radio_to_on_mtrl_015 = 2131165202;
			
			public const int abc_btn_switch_to_on_mtrl_00001 = 2131165203;
			
			public const int abc_btn_switch_to_on_mtrl_00012 = 2131165204;
			
			public const int abc_cab_background_internal_bg = 2131165205;
			
			public const int abc_cab_background_top_material = 2131165206;
			
			public const int abc_cab_background_top_mtrl_alpha = 2131165207;
			
			public const int abc_control_background_material = 2131165208;
			
			public const int abc_dialog_material_background = 2131165209;
			
			public const int abc_edit_text_material = 2131165210;
			
			public const int abc_ic_ab_back_material = 2131165211;
			
			public const int abc_ic_arrow_drop_right_black_24dp = 2131165212;
			
			public const int abc_ic_clear_material = 2131165213;
			
			public const int abc_ic_commit_search_api_mtrl_alpha = 2131165214;
			
			public const int abc_ic_go_search_api_material = 2131165215;
			
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2131165216;
			
			public const int abc_ic_menu_cut_mtrl_alpha = 2131165217;
			
			public const int abc_ic_menu_overflow_material = 2131165218;
			
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2131165219;
			
			public const int abc_ic_menu_selectall_mtrl_alpha = 2131165220;
			
			public const int abc_ic_menu_share_mtrl_alpha = 2131165221;
			
			public const int abc_ic_search_api_material = 2131165222;
			
			public const int abc_ic_voice_search_api_material = 2131165223;
			
			public const int abc_item_background_holo_dark = 2131165224;
			
			public const int abc_item_background_holo_light = 2131165225;
			
			public const int abc_list_divider_material = 2131165226;
			
			public const int abc_list_divider_mtrl_alpha = 2131165227;
			
			public const int abc_list_focused_holo = 2131165228;
			
			public const int abc_list_longpressed_holo = 2131165229;
			
			public const int abc_list_pressed_holo_dark = 2131165230;
			
			public const int abc_list_pressed_holo_light = 2131165231;
			
			public const int abc_list_selector_background_transition_holo_dark = 2131165232;
			
			public const int abc_list_selector_background_transition_holo_light = 2131165233;
			
			public const int abc_list_selector_disabled_holo_dark = 2131165234;
			
			public const int abc_list_selector_disabled_holo_light = 2131165235;
			
			public const int abc_list_selector_holo_dark = 2131165236;
			
			public const int abc_list_selector_holo_light = 2131165237;
			
			public const int abc_menu_hardkey_panel_mtrl_mult = 2131165238;
			
			public const int abc_popup_background_mtrl_mult = 2131165239;
			
			public const int abc_ratingbar_indicator_material = 2131165240;
			
			public const int abc_ratingbar_material = 2131165241;
			
			public const int abc_ratingbar_small_material = 2131165242;
			
			public const int abc_scrubber_control_off_mtrl_alpha = 2131165243;
			
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131165244;
			
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131165245;
			
			public const int abc_scrubber_primary_mtrl_alpha = 2131165246;
			
			public const int abc_scrubber_track_mtrl_alpha = 2131165247;
			
			public const int abc_seekbar_thumb_material = 2131165248;
			
			public const int abc_seekbar_tick_mark_material = 2131165249;
			
			public const int abc_seekbar_track_material = 2131165250;
			
			public const int abc_spinner_mtrl_am_alpha = 2131165251;
			
			public const int abc_spinner_textfield_background_material = 2131165252;
			
			public const int abc_star_black_48dp = 2131165253;
			
			public const int abc_star_half_black_48dp = 2131165254;
			
			public const int abc_switch_thumb_material = 2131165255;
			
			public const int abc_switch_track_mtrl_alpha = 2131165256;
			
			public const int abc_tab_indicator_material = 2131165257;
			
			public const int abc_tab_indicator_mtrl_alpha = 2131165258;
			
			public const int abc_text_cursor_material = 2131165259;
			
			public const int abc_text_select_handle_left_mtrl = 2131165260;
			
			public const int abc_text_select_handle_middle_mtrl = 2131165261;
			
			public const int abc_text_select_handle_right_mtrl = 2131165262;
			
			public const int abc_textfield_activated_mtrl_alpha = 2131165263;
			
			public const int abc_textfield_default_mtrl_alpha = 2131165264;
			
			public const int abc_textfield_search_activated_mtrl_alpha = 2131165265;
			
			public const int abc_textfield_search_default_mtrl_alpha = 2131165266;
			
			public const int abc_textfield_search_material = 2131165267;
			
			public const int abc_vector_test = 2131165268;
			
			public const int anonymous3 = 2131165269;
			
			public const int appicon = 2131165270;
			
			public const int arrow_down_blue_dropdown = 2131165271;
			
			public const int arrow_down_circle_gray = 2131165272;
			
			public const int arrow_down_gray = 2131165273;
			
			public const int arrow_down_gray_dropdown = 2131165274;
			
			public const int arrow_down_green = 2131165275;
			
			public const int arrow_down_long_gray = 2131165276;
			
			public const int arrow_left_white = 2131165277;
			
			public const int arrow_right = 2131165278;
			
			public const int arrow_right_green = 2131165279;
			
			public const int arrow_right_white = 2131165280;
			
			public const int arrow_up_circle_gray = 2131165281;
			
			public const int arrow_up_gray = 2131165282;
			
			public const int arrow_up_green = 2131165283;
			
			public const int arrow_up_long_gray = 2131165284;
			
			public const int ArticlePlaceholder = 2131165285;
			
			public const int Avatar1 = 2131165286;
			
			public const int Avatar10 = 2131165287;
			
			public const int Avatar11 = 2131165288;
			
			public const int Avatar12 = 2131165289;
			
			public const int Avatar13 = 2131165290;
			
			public const int Avatar14 = 2131165291;
			
			public const int Avatar15 = 2131165292;
			
			public const int Avatar16 = 2131165293;
			
			public const int Avatar17 = 2131165294;
			
			public const int Avatar18 = 2131165295;
			
			public const int Avatar19 = 2131165296;
			
			public const int Avatar2 = 2131165297;
			
			public const int Avatar20 = 2131165298;
			
			public const int Avatar21 = 2131165299;
			
			public const int Avatar22 = 2131165300;
			
			public const int Avatar23 = 2131165301;
			
			public const int Avatar24 = 2131165302;
			
			public const int Avatar25 = 2131165303;
			
			public const int Avatar26 = 2131165304;
			
			public const int Avatar27 = 2131165305;
			
			public const int Avatar28 = 2131165306;
			
			public const int Avatar29 = 2131165307;
			
			public const int Avatar3 = 2131165308;
			
			public const int Avatar30 = 2131165309;
			
			public const int Avatar4 = 2131165310;
			
			public const int Avatar5 = 2131165311;
			
			public const int Avatar6 = 2131165312;
			
			public const int Avatar7 = 2131165313;
			
			public const int Avatar8 = 2131165314;
			
			public const int Avatar9 = 2131165315;
			
			public const int avd_hide_password = 2131165316;
			
			public const int avd_show_password = 2131165317;
			
			public const int banner_ad = 2131165318;
			
			public const int btn_checkbox_checked_mtrl = 2131165319;
			
			public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131165320;
			
			public const int btn_checkbox_unchecked_mtrl = 2131165321;
			
			public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131165322;
			
			public const int btn_radio_off_mtrl = 2131165323;
			
			public const int btn_radio_off_to_on_mtrl_animation = 2131165324;
			
			public const int btn_radio_on_mtrl = 2131165325;
			
			public const int btn_radio_on_to_off_mtrl_animation = 2131165326;
			
			public const int bubble = 2131165327;
			
			public const int card_button = 2131165328;
			
			public const int charchranks_banner = 2131165329;
			
			public const int charchranks_menu = 2131165330;
			
			public const int check_green = 2131165331;
			
			public const int chief = 2131165332;
			
			public const int clear_button_icon = 2131165333;
			
			public const int close_gray = 2131165334;
			
			public const int close_white = 2131165335;
			
			public const int common_full_open_on_phone = 2131165336;
			
			public const int common_google_signin_btn_icon_dark = 2131165337;
			
			public const int common_google_signin_btn_icon_dark_focused = 2131165338;
			
			public const int common_google_signin_btn_icon_dark_normal = 2131165339;
			
			public const int common_google_signin_btn_icon_dark_normal_background = 2131165340;
			
			public const int common_google_signin_btn_icon_disabled = 2131165341;
			
			public const int common_google_signin_btn_icon_light = 2131165342;
			
			public const int common_google_signin_btn_icon_light_focused = 2131165343;
			
			public const int common_google_signin_btn_icon_light_normal = 2131165344;
			
			public const int common_google_signin_btn_icon_light_normal_background = 2131165345;
			
			public const int common_google_signin_btn_text_dark = 2131165346;
			
			public const int common_google_signin_btn_text_dark_focused = 2131165347;
			
			public const int common_google_signin_btn_text_dark_normal = 2131165348;
			
			public const int common_google_signin_btn_text_dark_normal_background = 2131165349;
			
			public const int common_google_signin_btn_text_disabled = 2131165350;
			
			public const int common_google_signin_btn_text_light = 2131165351;
			
			public const int common_google_signin_btn_text_light_focused = 2131165352;
			
			public const int common_google_signin_btn_text_light_normal = 2131165353;
			
			public const int common_google_signin_btn_text_light_normal_background = 2131165354;
			
			public const int delete_circle = 2131165355;
			
			public const int design_fab_background = 2131165356;
			
			public const int design_ic_visibility = 2131165357;
			
			public const int design_ic_visibility_off = 2131165358;
			
			public const int design_password_eye = 2131165359;
			
			public const int design_snackbar_background = 2131165360;
			
			public const int drag_drop = 2131165361;
			
			public const int drag_handle = 2131165362;
			
			public const int dropdownbuttonimage = 2131165363;
			
			public const int faab_banner_image = 2131165364;
			
			public const int fl_Background_BlueDiag = 2131165365;
			
			public const int fl_Background_ChopLineDiag = 2131165366;
			
			public const int fl_Background_GreenDiag = 2131165367;
			
			public const int fl_Background_LifeLineDiag = 2131165368;
			
			public const int fl_Background_OrangeDiag = 2131165369;
			
			public const int fl_Background_PinkDiag = 2131165370;
			
			public const int fl_Background_PurpleDiag = 2131165371;
			
			public const int fl_Background_RedDiag = 2131165372;
			
			public const int fl_Background_WhiteDiag = 2131165373;
			
			public const int fl_TortaFenLogo_Dark = 2131165374;
			
			public const int fl_TortaFenLogo_Light = 2131165375;
			
			public const int fl_icon_Accept = 2131165376;
			
			public const int fl_icon_Alert = 2131165377;
			
			public const int fl_icon_ArrowDown_Dark = 2131165378;
			
			public const int fl_icon_ArrowDown_Gray = 2131165379;
			
			public const int fl_icon_ArrowDown_Light = 2131165380;
			
			public const int fl_icon_ArrowLeft_Blue_Light = 2131165381;
			
			public const int fl_icon_ArrowLeft_Dark = 2131165382;
			
			public const int fl_icon_ArrowLeft_Gray_Light = 2131165383;
			
			public const int fl_icon_ArrowLeft_Light = 2131165384;
			
			public const int fl_icon_ArrowRight_Blue_Light = 2131165385;
			
			public const int fl_icon_ArrowRight_Gray_Light = 2131165386;
			
			public const int fl_icon_ArrowRight_Light = 2131165387;
			
			public const int fl_icon_ArrowRightLobby_Dark = 2131165388;
			
			public const int fl_icon_ArrowRightLobby_Light = 2131165389;
			
			public const int fl_icon_ArrowUp_Dark = 2131165390;
			
			public const int fl_icon_ArrowUp_Gray = 2131165391;
			
			public const int fl_icon_ArrowUp_Light = 2131165392;
			
			public const int fl_icon_Autodraft_Dark = 2131165393;
			
			public const int fl_icon_Autodraft_Light = 2131165394;
			
			public const int fl_icon_Book_Active_Dark = 2131165395;
			
			public const int fl_icon_Book_Active_Light = 2131165396;
			
			public const int fl_icon_Book_Dark = 2131165397;
			
			public const int fl_icon_Book_Light = 2131165398;
			
			public const int fl_icon_CancelSearch_Dark = 2131165399;
			
			public const int fl_icon_CancelSearch_Light = 2131165400;
			
			public const int fl_icon_CheatSheet = 2131165401;
			
			public const int fl_icon_ChopLine = 2131165402;
			
			public const int fl_icon_Clock_Light = 2131165403;
			
			public const int fl_icon_CloseAd = 2131165404;
			
			public const int fl_icon_ClosePopup_Dark = 2131165405;
			
			public const int fl_icon_ClosePopup_Light = 2131165406;
			
			public const int fl_icon_ClosePopupBlue = 2131165407;
			
			public const int fl_icon_Copy_Dark = 2131165408;
			
			public const int fl_icon_Copy_Light = 2131165409;
			
			public const int fl_icon_Draft_Dark = 2131165410;
			
			public const int fl_icon_Draft_Light = 2131165411;
			
			public const int fl_icon_DraftBoard_Light = 2131165412;
			
			public const int fl_icon_DraftKit = 2131165413;
			
			public const int fl_icon_DragDrop_Dark = 2131165414;
			
			public const int fl_icon_DragDrop_Light = 2131165415;
			
			public const int fl_icon_DragHandle_Dark = 2131165416;
			
			public const int fl_icon_DragHandle_Light = 2131165417;
			
			public const int fl_icon_Edit_Dark = 2131165418;
			
			public const int fl_icon_Edit_Light = 2131165419;
			
			public const int fl_icon_FAAB_Dark = 2131165420;
			
			public const int fl_icon_FAAB_Light = 2131165421;
			
			public const int fl_icon_FastDraft_Dark = 2131165422;
			
			public const int fl_icon_FastDraft_Light = 2131165423;
			
			public const int fl_icon_FF_Dark = 2131165424;
			
			public const int fl_icon_FF_Light = 2131165425;
			
			public const int fl_icon_Filter_Active = 2131165426;
			
			public const int fl_icon_Filter_Dark = 2131165427;
			
			public const int fl_icon_Filter_Light = 2131165428;
			
			public const int fl_icon_FLLogoSmall_Light = 2131165429;
			
			public const int fl_icon_HealthGray_Light = 2131165430;
			
			public const int fl_icon_HealthPurple_Light = 2131165431;
			
			public const int fl_icon_HealthRed_Light = 2131165432;
			
			public const int fl_icon_Help_Dark = 2131165433;
			
			public const int fl_icon_Help_Light = 2131165434;
			
			public const int fl_icon_Info_Light = 2131165435;
			
			public const int fl_icon_Invite_Light = 2131165436;
			
			public const int fl_icon_JoinLeague_Dark = 2131165437;
			
			public const int fl_icon_JoinLeague_Light = 2131165438;
			
			public const int fl_icon_LMS_Dark = 2131165439;
			
			public const int fl_icon_LMS_Light = 2131165440;
			
			public const int fl_icon_LobbyBannerPlaceholder = 2131165441;
			
			public const int fl_icon_Lock_Light = 2131165442;
			
			public const int fl_icon_Menu_Dark = 2131165443;
			
			public const int fl_icon_Menu_Light = 2131165444;
			
			public const int fl_icon_Messages_Dark = 2131165445;
			
			public const int fl_icon_Messages_Light = 2131165446;
			
			public const int fl_icon_Messages_New_Dark = 2131165447;
			
			public const int fl_icon_Messages_New_Light = 2131165448;
			
			public const int fl_icon_Money_Light = 2131165449;
			
			public const int fl_icon_News_Active_Light = 2131165450;
			
			public const int fl_icon_News_Dark = 2131165451;
			
			public const int fl_icon_News_Light = 2131165452;
			
			public const int fl_icon_NewsBlue_Light = 2131165453;
			
			public const int fl_icon_NewsList_Dark = 2131165454;
			
			public const int fl_icon_NewsList_Light = 2131165455;
			
			public const int fl_icon_Notifications_Dark = 2131165456;
			
			public const int fl_icon_Notifications_Light = 2131165457;
			
			public const int fl_icon_Notifications_New_Dark = 2131165458;
			
			public const int fl_icon_Notifications_New_Light = 2131165459;
			
			public const int fl_icon_OnClock_Active = 2131165460;
			
			public const int fl_icon_OnClock_Dark = 2131165461;
			
			public const int fl_icon_OnClock_Light = 2131165462;
			
			public const int fl_icon_OnClock_Warning = 2131165463;
			
			public const int fl_icon_Plus_Gray = 2131165464;
			
			public const int fl_icon_Projections_Dark = 2131165465;
			
			public const int fl_icon_Projections_Light = 2131165466;
			
			public const int fl_icon_Queue_Active_Dark = 2131165467;
			
			public const int fl_icon_Queue_Active_Light = 2131165468;
			
			public const int fl_icon_Queue_Dark = 2131165469;
			
			public const int fl_icon_Queue_Light = 2131165470;
			
			public const int fl_icon_Rankings_Blue = 2131165471;
			
			public const int fl_icon_RedDot = 2131165472;
			
			public const int fl_icon_Reject = 2131165473;
			
			public const int fl_icon_Search_Dark = 2131165474;
			
			public const int fl_icon_Search_Light = 2131165475;
			
			public const int fl_icon_SendMessage_Dark = 2131165476;
			
			public const int fl_icon_SendMessage_Light = 2131165477;
			
			public const int fl_icon_Settings_Dark = 2131165478;
			
			public const int fl_icon_Settings_Light = 2131165479;
			
			public const int fl_icon_SettingsBlack = 2131165480;
			
			public const int fl_icon_Signout_Dark = 2131165481;
			
			public const int fl_icon_Signout_Light = 2131165482;
			
			public const int fl_icon_Sit_Dark = 2131165483;
			
			public const int fl_icon_Sit_Light = 2131165484;
			
			public const int fl_icon_SlowDraft_Dark = 2131165485;
			
			public const int fl_icon_SlowDraft_Light = 2131165486;
			
			public const int fl_icon_SortAsc_Dark = 2131165487;
			
			public const int fl_icon_SortAsc_Light = 2131165488;
			
			public const int fl_icon_SortDesc_Dark = 2131165489;
			
			public const int fl_icon_SortDesc_Light = 2131165490;
			
			public const int fl_icon_SortNone_Dark = 2131165491;
			
			public const int fl_icon_SortNone_Light = 2131165492;
			
			public const int fl_icon_Start_Dark = 2131165493;
			
			public const int fl_icon_Start_Light = 2131165494;
			
			public const int fl_icon_StartSit_Light = 2131165495;
			
			public const int fl_icon_SwipeRight_Dark = 2131165496;
			
			public const int fl_icon_SwipeRight_Light = 2131165497;
			
			public const int fl_icon_TopChops_Dark = 2131165498;
			
			public const int fl_icon_TopChops_Light = 2131165499;
			
			public const int fl_icon_Trade_Blue = 2131165500;
			
			public const int fl_icon_Trade_Gray = 2131165501;
			
			public const int fl_icon_Trade_Light = 2131165502;
			
			public const int fl_icon_Trash_Dark = 2131165503;
			
			public const int fl_icon_Trash_Light = 2131165504;
			
			public const int fl_icon_Video_Light = 2131165505;
			
			public const int fl_icon_VideoOutline_Dark = 2131165506;
			
			public const int fl_icon_VideoOutline_Light = 2131165507;
			
			public const int fl_icon_VideoPlay = 2131165508;
			
			public const int fl_icon_WaiverDeadline_Dark = 2131165509;
			
			public const int fl_icon_WaiverDeadline_Light = 2131165510;
			
			public const int fl_icon_WaiversActive_Dark = 2131165511;
			
			public const int fl_icon_WaiversActive_Light = 2131165512;
			
			public const int fl_icon_WaiversInactive_Dark = 2131165513;
			
			public const int fl_icon_WaiversInactive_Light = 2131165514;
			
			public const int fl_icon_WaiversOpen_Dark = 2131165515;
			
			public const int fl_icon_WaiversOpen_Light = 2131165516;
			
			public const int fl_logo_dark = 2131165517;
			
			public const int fl_logo_light = 2131165518;
			
			public const int fl_nav_LiveScoring_Dark = 2131165519;
			
			public const int fl_nav_LiveScoring_Light = 2131165520;
			
			public const int fl_nav_Lobby_Dark = 2131165521;
			
			public const int fl_nav_Lobby_Light = 2131165522;
			
			public const int fl_nav_News_Active_Dark = 2131165523;
			
			public const int fl_nav_News_Dark = 2131165524;
			
			public const int fl_nav_News_Light = 2131165525;
			
			public const int fl_nav_Roster_Dark = 2131165526;
			
			public const int fl_nav_Roster_Light = 2131165527;
			
			public const int fl_nav_Transactions_Dark = 2131165528;
			
			public const int fl_nav_Transactions_Light = 2131165529;
			
			public const int fl_Sponsor_Dark = 2131165530;
			
			public const int fl_Sponsor_Light = 2131165531;
			
			public const int fl_TeamLogoPink = 2131165532;
			
			public const int googleg_disabled_color_18 = 2131165533;
			
			public const int googleg_standard_color_18 = 2131165534;
			
			public const int guillotine_background = 2131165535;
			
			public const int guillotine_background_2x = 2131165536;
			
			public const int guillotine_background_blue = 2131165537;
			
			public const int guillotine_background_full = 2131165538;
			
			public const int guillotine_background_full_zombie = 2131165539;
			
			public const int guillotine_logo = 2131165540;
			
			public const int guillotine_logo_full = 2131165541;
			
			public const int guillotine_logo_small = 2131165542;
			
			public const int handle = 2131165543;
			
			public const int ic_arrow_down_24dp = 2131165544;
			
			public const int ic_call_answer = 2131165545;
			
			public const int ic_call_answer_low = 2131165546;
			
			public const int ic_call_answer_video = 2131165547;
			
			public const int ic_call_answer_video_low = 2131165548;
			
			public const int ic_call_decline = 2131165549;
			
			public const int ic_call_decline_low = 2131165550;
			
			public const int ic_clock_black_24dp = 2131165551;
			
			public const int ic_eye = 2131165552;
			
			public const int ic_eye_hide = 2131165553;
			
			public const int ic_keyboard_black_24dp = 2131165554;
			
			public const int ic_mtrl_checked_circle = 2131165555;
			
			public const int ic_mtrl_chip_checked_black = 2131165556;
			
			public const int ic_mtrl_chip_checked_circle = 2131165557;
			
			public const int ic_mtrl_chip_close_circle = 2131165558;
			
			public const int icon_about = 2131165559;
			
			public const int icon_about_white = 2131165560;
			
			public const int icon_back = 2131165561;
			
			public const int icon_calendar = 2131165562;
			
			public const int icon_camera = 2131165563;
			
			public const int icon_checkmark = 2131165564;
			
			public const int icon_chopdata_green = 2131165565;
			
			public const int icon_chopdata_white = 2131165566;
			
			public const int icon_chopline = 2131165567;
			
			public const int icon_clock = 2131165568;
			
			public const int icon_close = 2131165569;
			
			public const int icon_close_gray = 2131165570;
			
			public const int icon_draftboard_white = 2131165571;
			
			public const int icon_dragdrop_white = 2131165572;
			
			public const int icon_dropplayer_green = 2131165573;
			
			public const int icon_dropplayer_white = 2131165574;
			
			public const int icon_edit_white = 2131165575;
			
			public const int icon_faab_copy = 2131165576;
			
			public const int icon_faab_delete = 2131165577;
			
			public const int icon_faab_edit = 2131165578;
			
			public const int icon_faabreport_green = 2131165579;
			
			public const int icon_faabreport_white = 2131165580;
			
			public const int icon_feed = 2131165581;
			
			public const int icon_graveyard_green = 2131165582;
			
			public const int icon_graveyard_white = 2131165583;
			
			public const int icon_info = 2131165584;
			
			public const int icon_invite = 2131165585;
			
			public const int icon_leagueSettings_white = 2131165586;
			
			public const int icon_lifeline = 2131165587;
			
			public const int icon_list = 2131165588;
			
			public const int icon_lobby = 2131165589;
			
			public const int icon_menu = 2131165590;
			
			public const int icon_messages = 2131165591;
			
			public const int icon_messages_new = 2131165592;
			
			public const int icon_minus = 2131165593;
			
			public const int icon_more = 2131165594;
			
			public const int icon_myteams = 2131165595;
			
			public const int icon_news = 2131165596;
			
			public const int icon_notifications = 2131165597;
			
			public const int icon_padlock = 2131165598;
			
			public const int icon_plus = 2131165599;
			
			public const int icon_plus_green = 2131165600;
			
			public const int icon_privacy_white = 2131165601;
			
			public const int icon_prizes_green = 2131165602;
			
			public const int icon_profile = 2131165603;
			
			public const int icon_profile_white = 2131165604;
			
			public const int icon_rankings = 2131165605;
			
			public const int icon_respplay_white = 2131165606;
			
			public const int icon_rosters_green = 2131165607;
			
			public const int icon_rosters_white = 2131165608;
			
			public const int icon_rules_green = 2131165609;
			
			public const int icon_settings = 2131165610;
			
			public const int icon_settings_white = 2131165611;
			
			public const int icon_standings_green = 2131165612;
			
			public const int icon_standings_white = 2131165613;
			
			public const int icon_support_white = 2131165614;
			
			public const int icon_terms_white = 2131165615;
			
			public const int icon_trade = 2131165616;
			
			public const int icon_transactions_green = 2131165617;
			
			public const int icon_transactions_white = 2131165618;
			
			public const int icon_zombie = 2131165619;
			
			public const int info_icon = 2131165620;
			
			public const int input_layout_drop_down_icon = 2131165621;
			
			public const int inputlayout_togglecollapseicon = 2131165622;
			
			public const int inputlayout_togglevisibleicon = 2131165623;
			
			public const int intro_1 = 2131165624;
			
			public const int intro_2 = 2131165625;
			
			public const int intro_3 = 2131165626;
			
			public const int lineup_move = 2131165627;
			
			public const int logo_ARI = 2131165628;
			
			public const int logo_ARI_lg = 2131165629;
			
			public const int logo_ATL = 2131165630;
			
			public const int logo_ATL_lg = 2131165631;
			
			public const int logo_BAL = 2131165632;
			
			public const int logo_BAL_lg = 2131165633;
			
			public const int logo_BUF = 2131165634;
			
			public const int logo_BUF_lg = 2131165635;
			
			public const int logo_CAR = 2131165636;
			
			public const int logo_CAR_lg = 2131165637;
			
			public const int logo_CHI = 2131165638;
			
			public const int logo_CHI_lg = 2131165639;
			
			public const int logo_CIN = 2131165640;
			
			public const int logo_CIN_lg = 2131165641;
			
			public const int logo_CLE = 2131165642;
			
			public const int logo_CLE_lg = 2131165643;
			
			public const int logo_DAL = 2131165644;
			
			public const int logo_DAL_lg = 2131165645;
			
			public const int logo_DEN = 2131165646;
			
			public const int logo_DEN_lg = 2131165647;
			
			public const int logo_DET = 2131165648;
			
			public const int logo_DET_lg = 2131165649;
			
			public const int logo_GB = 2131165650;
			
			public const int logo_GB_lg = 2131165651;
			
			public const int logo_HOU = 2131165652;
			
			public const int logo_HOU_lg = 2131165653;
			
			public const int logo_IND = 2131165654;
			
			public const int logo_IND_lg = 2131165655;
			
			public const int logo_JAC = 2131165656;
			
			public const int logo_JAC_lg = 2131165657;
			
			public const int logo_KC = 2131165658;
			
			public const int logo_KC_lg = 2131165659;
			
			public const int logo_LA = 2131165660;
			
			public const int logo_LAC = 2131165661;
			
			public const int logo_LAC_lg = 2131165662;
			
			public const int logo_LAR = 2131165663;
			
			public const int logo_LAR_lg = 2131165664;
			
			public const int logo_LV = 2131165665;
			
			public const int logo_LV_lg = 2131165666;
			
			public const int logo_MIA = 2131165667;
			
			public const int logo_MIA_lg = 2131165668;
			
			public const int logo_MIN = 2131165669;
			
			public const int logo_MIN_lg = 2131165670;
			
			public const int logo_NE = 2131165671;
			
			public const int logo_NE_lg = 2131165672;
			
			public const int logo_NFL = 2131165673;
			
			public const int logo_NO = 2131165674;
			
			public const int logo_NO_lg = 2131165675;
			
			public const int logo_NYG = 2131165676;
			
			public const int logo_NYG_lg = 2131165677;
			
			public const int logo_NYJ = 2131165678;
			
			public const int logo_NYJ_lg = 2131165679;
			
			public const int logo_PHI = 2131165680;
			
			public const int logo_PHI_lg = 2131165681;
			
			public const int logo_PIT = 2131165682;
			
			public const int logo_PIT_lg = 2131165683;
			
			public const int logo_SEA = 2131165684;
			
			public const int logo_SEA_lg = 2131165685;
			
			public const int logo_SF = 2131165686;
			
			public const int logo_SF_lg = 2131165687;
			
			public const int logo_TB = 2131165688;
			
			public const int logo_TB_lg = 2131165689;
			
			public const int logo_TEN = 2131165690;
			
			public const int logo_TEN_lg = 2131165691;
			
			public const int logo_WAS = 2131165692;
			
			public const int logo_WAS_lg = 2131165693;
			
			public const int mastercard = 2131165694;
			
			public const int material_cursor_drawable = 2131165695;
			
			public const int material_ic_calendar_black_24dp = 2131165696;
			
			public const int material_ic_clear_black_24dp = 2131165697;
			
			public const int material_ic_edit_black_24dp = 2131165698;
			
			public const int material_ic_keyboard_arrow_left_black_24dp = 2131165699;
			
			public const int material_ic_keyboard_arrow_next_black_24dp = 2131165700;
			
			public const int material_ic_keyboard_arrow_previous_black_24dp = 2131165701;
			
			public const int material_ic_keyboard_arrow_right_black_24dp = 2131165702;
			
			public const int material_ic_menu_arrow_down_black_24dp = 2131165703;
			
			public const int material_ic_menu_arrow_up_black_24dp = 2131165704;
			
			public const int menu_chat = 2131165705;
			
			public const int menu_faab = 2131165706;
			
			public const int menu_faab_white = 2131165707;
			
			public const int menu_leaguedata = 2131165708;
			
			public const int menu_livescoring = 2131165709;
			
			public const int menu_players = 2131165710;
			
			public const int menu_rosters = 2131165711;
			
			public const int menu_trades = 2131165712;
			
			public const int message_open = 2131165713;
			
			public const int message_send = 2131165714;
			
			public const int mtrl_dialog_background = 2131165715;
			
			public const int mtrl_dropdown_arrow = 2131165716;
			
			public const int mtrl_ic_arrow_drop_down = 2131165717;
			
			public const int mtrl_ic_arrow_drop_up = 2131165718;
			
			public const int mtrl_ic_cancel = 2131165719;
			
			public const int mtrl_ic_error = 2131165720;
			
			public const int mtrl_navigation_bar_item_background = 2131165721;
			
			public const int mtrl_popupmenu_background = 2131165722;
			
			public const int mtrl_popupmenu_background_dark = 2131165723;
			
			public const int mtrl_tabs_default_indicator = 2131165724;
			
			public const int nav_livescoring = 2131165725;
			
			public const int nav_lobby = 2131165726;
			
			public const int nav_news = 2131165727;
			
			public const int nav_roster = 2131165728;
			
			public const int nav_transactions = 2131165729;
			
			public const int navigation_empty_icon = 2131165730;
			
			public const int notification = 2131165731;
			
			public const int notification_action_background = 2131165732;
			
			public const int notification_bg = 2131165733;
			
			public const int notification_bg_low = 2131165734;
			
			public const int notification_bg_low_normal = 2131165735;
			
			public const int notification_bg_low_pressed = 2131165736;
			
			public const int notification_bg_normal = 2131165737;
			
			public const int notification_bg_normal_pressed = 2131165738;
			
			public const int notification_icon_background = 2131165739;
			
			public const int notification_oversize_large_icon_bg = 2131165740;
			
			public const int notification_template_icon_bg = 2131165741;
			
			public const int notification_template_icon_low_bg = 2131165742;
			
			public const int notification_tile_bg = 2131165743;
			
			public const int notify_panel_notification_icon_bg = 2131165744;
			
			public const int padlock_white = 2131165745;
			
			public const int plus_green = 2131165746;
			
			public const int preference_list_divider_material = 2131165747;
			
			public const int profile = 2131165748;
			
			public const int search = 2131165749;
			
			public const int search_silver = 2131165750;
			
			public const int sfprogressbar_determinate_linear = 2131165751;
			
			public const int sfprogressbar_indeterminate_circular = 2131165752;
			
			public const int sfprogressbar_indeterminate_linear = 2131165753;
			
			public const int tabbar_myteams = 2131165754;
			
			public const int team_phi = 2131165755;
			
			public const int test_custom_background = 2131165756;
			
			public const int test_level_drawable = 2131165757;
			
			public const int tooltip_frame_dark = 2131165758;
			
			public const int tooltip_frame_light = 2131165759;
			
			public const int visa = 2131165760;
			
			public const int wilson_russell = 2131165761;
			
			public const int xamarin_logo = 2131165762;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
	}
}
#pragma warning restore 1591
