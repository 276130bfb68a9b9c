#pragma warning disable 1591

namespace Core.Droid.Belnovel {
	
	
	/// <summary>
	/// Aapt generated class that contains references to all resources for the app.
	/// </summary>
	public partial class Resource {
		
		public partial class Layout {
			
			// aapt resource value: 0x7f0d0000
			public const int abc_action_bar_title_item = 2131558400;
			
			// aapt resource value: 0x7f0d0001
			public const int abc_action_bar_up_container = 2131558401;
			
			// aapt resource value: 0x7f0d0002
			public const int abc_action_menu_item_layout = 2131558402;
			
			// aapt resource value: 0x7f0d0003
			public const int abc_action_menu_layout = 2131558403;
			
			// aapt resource value: 0x7f0d0004
			public const int abc_action_mode_bar = 2131558404;
			
			// aapt resource value: 0x7f0d0005
			public const int abc_action_mode_close_item_material = 2131558405;
			
			// aapt resource value: 0x7f0d0006
			public const int abc_activity_chooser_view = 2131558406;
			
			// aapt resource value: 0x7f0d0007
			public const int abc_activity_chooser_view_list_item = 2131558407;
			
			// aapt resource value: 0x7f0d0008
			public const int abc_alert_dialog_button_bar_material = 2131558408;
			
			// aapt resource value: 0x7f0d0009
			public const int abc_alert_dialog_material = 2131558409;
			
			// aapt resource value: 0x7f0d000a
			public const int abc_alert_dialog_title_material = 2131558410;
			
			// aapt resource value: 0x7f0d000b
			public const int abc_cascading_menu_item_layout = 2131558411;
			
			// aapt resource value: 0x7f0d000c
			public const int abc_dialog_title_material = 2131558412;
			
			// aapt resource value: 0x7f0d000d
			public const int abc_expanded_menu_layout = 2131558413;
			
			// aapt resource value: 0x7f0d000e
			public const int abc_list_menu_item_checkbox = 2131558414;
			
			// aapt resource value: 0x7f0d000f
			public const int abc_list_menu_item_icon = 2131558415;
			
			// aapt resource value: 0x7f0d0010
			public const int abc_list_menu_item_layout = 2131558416;
			
			// aapt resource value: 0x7f0d0011
			public const int abc_list_menu_item_radio = 2131558417;
			
			// aapt resource value: 0x7f0d0012
			public const int abc_popup_menu_header_item_layout = 2131558418;
			
			// aapt resource value: 0x7f0d0013
			public const int abc_popup_menu_item_layout = 2131558419;
			
			// aapt resource value: 0x7f0d0014
			public const int abc_screen_content_include = 2131558420;
			
			// aapt resource value: 0x7f0d0015
			public const int abc_screen_simple = 2131558421;
			
			// aapt resource value: 0x7f0d0016
			public const int abc_screen_simple_overlay_action_mode = 2131558422;
			
			// aapt resource value: 0x7f0d0017
			public const int abc_screen_toolbar = 2131558423;
			
			// aapt resource value: 0x7f0d0018
			public const int abc_search_dropdown_item_icons_2line = 2131558424;
			
			// aapt resource value: 0x7f0d0019
			public const int abc_search_view = 2131558425;
			
			// aapt resource value: 0x7f0d001a
			public const int abc_select_dialog_material = 2131558426;
			
			// aapt resource value: 0x7f0d001b
			public const int abc_tooltip = 2131558427;
			
			// aapt resource value: 0x7f0d001c
			public const int accept_deny_dialog = 2131558428;
			
			// aapt resource value: 0x7f0d001d
			public const int action_drawer_item_view = 2131558429;
			
			// aapt resource value: 0x7f0d001e
			public const int action_drawer_peek_view = 2131558430;
			
			// aapt resource value: 0x7f0d001f
			public const int action_drawer_title_view = 2131558431;
			
			// aapt resource value: 0x7f0d0020
			public const int alert_dialog_wearable = 2131558432;
			
			// aapt resource value: 0x7f0d0021
			public const int AndroidWear = 2131558433;
			
			// aapt resource value: 0x7f0d0022
			public const int BottomTabLayout = 2131558434;
			
			// aapt resource value: 0x7f0d0023
			public const int browser_actions_context_menu_page = 2131558435;
			
			// aapt resource value: 0x7f0d0024
			public const int browser_actions_context_menu_row = 2131558436;
			
			// aapt resource value: 0x7f0d0025
			public const int ConnectICap = 2131558437;
			
			// aapt resource value: 0x7f0d0026
			public const int custom_dialog = 2131558438;
			
			// aapt resource value: 0x7f0d0027
			public const int decomposition_config_activity = 2131558439;
			
			// aapt resource value: 0x7f0d0028
			public const int design_bottom_navigation_item = 2131558440;
			
			// aapt resource value: 0x7f0d0029
			public const int design_bottom_sheet_dialog = 2131558441;
			
			// aapt resource value: 0x7f0d002a
			public const int design_layout_snackbar = 2131558442;
			
			// aapt resource value: 0x7f0d002b
			public const int design_layout_snackbar_include = 2131558443;
			
			// aapt resource value: 0x7f0d002c
			public const int design_layout_tab_icon = 2131558444;
			
			// aapt resource value: 0x7f0d002d
			public const int design_layout_tab_text = 2131558445;
			
			// aapt resource value: 0x7f0d002e
			public const int design_menu_item_action_area = 2131558446;
			
			// aapt resource value: 0x7f0d002f
			public const int design_navigation_item = 2131558447;
			
			// aapt resource value: 0x7f0d0030
			public const int design_navigation_item_header = 2131558448;
			
			// aapt resource value: 0x7f0d0031
			public const int design_navigation_item_separator = 2131558449;
			
			// aapt resource value: 0x7f0d0032
			public const int design_navigation_item_subheader = 2131558450;
			
			// aapt resource value: 0x7f0d0033
			public const int design_navigation_menu = 2131558451;
			
			// aapt resource value: 0x7f0d0034
			public const int design_navigation_menu_item = 2131558452;
			
			// aapt resource value: 0x7f0d0035
			public const int design_text_input_password_icon = 2131558453;
			
			// aapt resource value: 0x7f0d0036
			public const int dismiss_overlay = 2131558454;
			
			// aapt resource value: 0x7f0d0037
			public const int FallbackTabbarDoNotUse = 2131558455;
			
			// aapt resource value: 0x7f0d0038
			public const int FallbackToolbarDoNotUse = 2131558456;
			
			// aapt resource value: 0x7f0d0039
			public const int FlyoutContent = 2131558457;
			
			// aapt resource value: 0x7f0d003a
			public const int LabRecording = 2131558458;
			
			// aapt resource value: 0x7f0d003b
			public const int Main = 2131558459;
			
			// aapt resource value: 0x7f0d003c
			public const int mr_cast_dialog = 2131558460;
			
			// aapt resource value: 0x7f0d003d
			public const int mr_cast_group_item = 2131558461;
			
			// aapt resource value: 0x7f0d003e
			public const int mr_cast_group_volume_item = 2131558462;
			
			// aapt resource value: 0x7f0d003f
			public const int mr_cast_header_item = 2131558463;
			
			// aapt resource value: 0x7f0d0040
			public const int mr_cast_media_metadata = 2131558464;
			
			// aapt resource value: 0x7f0d0041
			public const int mr_cast_route_item = 2131558465;
			
			// aapt resource value: 0x7f0d0042
			public const int mr_chooser_dialog = 2131558466;
			
			// aapt resource value: 0x7f0d0043
			public const int mr_chooser_list_item = 2131558467;
			
			// aapt resource value: 0x7f0d0044
			public const int mr_controller_material_dialog_b = 2131558468;
			
			// aapt resource value: 0x7f0d0045
			public const int mr_controller_volume_item = 2131558469;
			
			// aapt resource value: 0x7f0d0046
			public const int mr_picker_dialog = 2131558470;
			
			// aapt resource value: 0x7f0d0047
			public const int mr_picker_header_item = 2131558471;
			
			// aapt resource value: 0x7f0d0048
			public const int mr_picker_route_item = 2131558472;
			
			// aapt resource value: 0x7f0d0049
			public const int mr_playback_control = 2131558473;
			
			// aapt resource value: 0x7f0d004a
			public const int mr_volume_control = 2131558474;
			
			// aapt resource value: 0x7f0d004b
			public const int mtrl_layout_snackbar = 2131558475;
			
			// aapt resource value: 0x7f0d004c
			public const int mtrl_layout_snackbar_include = 2131558476;
			
			// aapt resource value: 0x7f0d004d
			public const int navigation_drawer_item_view = 2131558477;
			
			// aapt resource value: 0x7f0d004e
			public const int navigation_drawer_view = 2131558478;
			
			// aapt resource value: 0x7f0d004f
			public const int notification_action = 2131558479;
			
			// aapt resource value: 0x7f0d0050
			public const int notification_action_tombstone = 2131558480;
			
			// aapt resource value: 0x7f0d0051
			public const int notification_media_action = 2131558481;
			
			// aapt resource value: 0x7f0d0052
			public const int notification_media_cancel_action = 2131558482;
			
			// aapt resource value: 0x7f0d0053
			public const int notification_template_big_media = 2131558483;
			
			// aapt resource value: 0x7f0d0054
			public const int notification_template_big_media_custom = 2131558484;
			
			// aapt resource value: 0x7f0d0055
			public const int notification_template_big_media_narrow = 2131558485;
			
			// aapt resource value: 0x7f0d0056
			public const int notification_template_big_media_narrow_custom = 2131558486;
			
			// aapt resource value: 0x7f0d0057
			public const int notification_template_custom_big = 2131558487;
			
			// aapt resource value: 0x7f0d0058
			public const int notification_template_icon_group = 2131558488;
			
			// aapt resource value: 0x7f0d0059
			public const int notification_template_lines_media = 2131558489;
			
			// aapt resource value: 0x7f0d005a
			public const int notification_template_media = 2131558490;
			
			// aapt resource value: 0x7f0d005b
			public const int notification_template_media_custom = 2131558491;
			
			// aapt resource value: 0x7f0d005c
			public const int notification_template_part_chronometer = 2131558492;
			
			// aapt resource value: 0x7f0d005d
			public const int notification_template_part_time = 2131558493;
			
			// aapt resource value: 0x7f0d005e
			public const int overlay_confirmation = 2131558494;
			
			// aapt resource value: 0x7f0d005f
			public const int RootLayout = 2131558495;
			
			// aapt resource value: 0x7f0d0060
			public const int select_dialog_item_material = 2131558496;
			
			// aapt resource value: 0x7f0d0061
			public const int select_dialog_multichoice_material = 2131558497;
			
			// aapt resource value: 0x7f0d0062
			public const int select_dialog_singlechoice_material = 2131558498;
			
			// aapt resource value: 0x7f0d0063
			public const int ShellContent = 2131558499;
			
			// aapt resource value: 0x7f0d0064
			public const int single_page_nav_drawer_1_item = 2131558500;
			
			// aapt resource value: 0x7f0d0065
			public const int single_page_nav_drawer_2_item = 2131558501;
			
			// aapt resource value: 0x7f0d0066
			public const int single_page_nav_drawer_3_item = 2131558502;
			
			// aapt resource value: 0x7f0d0067
			public const int single_page_nav_drawer_4_item = 2131558503;
			
			// aapt resource value: 0x7f0d0068
			public const int single_page_nav_drawer_5_item = 2131558504;
			
			// aapt resource value: 0x7f0d0069
			public const int single_page_nav_drawer_6_item = 2131558505;
			
			// aapt resource value: 0x7f0d006a
			public const int single_page_nav_drawer_7_item = 2131558506;
			
			// aapt resource value: 0x7f0d006b
			public const int single_page_nav_drawer_peek_view = 2131558507;
			
			// aapt resource value: 0x7f0d006c
			public const int support_simple_spinner_dropdown_item = 2131558508;
			
			// aapt resource value: 0x7f0d006d
			public const int Tabbar = 2131558509;
			
			// aapt resource value: 0x7f0d006e
			public const int Toolbar = 2131558510;
			
			// aapt resource value: 0x7f0d006f
			public const int watch_card_content = 2131558511;
			
			// aapt resource value: 0x7f0d0070
			public const int wearable_drawer_view = 2131558512;
			
			// aapt resource value: 0x7f0d0071
			public const int ws_action_drawer_item_view = 2131558513;
			
			// aapt resource value: 0x7f0d0072
			public const int ws_action_drawer_peek_view = 2131558514;
			
			// aapt resource value: 0x7f0d0073
			public const int ws_action_drawer_title_view = 2131558515;
			
			// aapt resource value: 0x7f0d0074
			public const int ws_navigation_drawer_item_view = 2131558516;
			
			// aapt resource value: 0x7f0d0075
			public const int ws_navigation_drawer_view = 2131558517;
			
			// aapt resource value: 0x7f0d0076
			public const int ws_overlay_confirmation = 2131558518;
			
			// aapt resource value: 0x7f0d0077
			public const int ws_single_page_nav_drawer_1_item = 2131558519;
			
			// aapt resource value: 0x7f0d0078
			public const int ws_single_page_nav_drawer_2_item = 2131558520;
			
			// aapt resource value: 0x7f0d0079
			public const int ws_single_page_nav_drawer_3_item = 2131558521;
			
			// aapt resource value: 0x7f0d007a
			public const int ws_single_page_nav_drawer_4_item = 2131558522;
			
			// aapt resource value: 0x7f0d007b
			public const int ws_single_page_nav_drawer_5_item = 2131558523;
			
			// aapt resource value: 0x7f0d007c
			public const int ws_single_page_nav_drawer_6_item = 2131558524;
			
			// aapt resource value: 0x7f0d007d
			public const int ws_single_page_nav_drawer_7_item = 2131558525;
			
			// aapt resource value: 0x7f0d007e
			public const int ws_single_page_nav_drawer_peek_view = 2131558526;
			
			// aapt resource value: 0x7f0d007f
			public const int ws_single_page_nav_drawer_text = 2131558527;
			
			// aapt resource value: 0x7f0d0080
			public const int ws_wearable_drawer_view = 2131558528;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Raw {
			
			// aapt resource value: 0x7f0f0000
			public const int wearable_app = 2131689472;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}
		
		public partial class Plurals {
			
			// aapt resource value: 0x7f0e0000
			public const int time_difference_short_days = 2131623936;
			
			// aapt resource value: 0x7f0e0001
			public const int time_difference_short_hours = 2131623937;
			
			// aapt resource value: 0x7f0e0002
			public const int time_difference_short_minutes = 2131623938;
			
			// aapt resource value: 0x7f0e0003
			public const int time_difference_words_days = 2131623939;
			
			// aapt resource value: 0x7f0e0004
			public const int time_difference_words_hours = 2131623940;
			
			// aapt resource value: 0x7f0e0005
			public const int time_difference_words_minutes = 2131623941;
			
			static Plurals() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Plurals() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f100000
			public const int a11y_no_data = 2131755008;
			
			// aapt resource value: 0x7f100001
			public const int a11y_no_permission = 2131755009;
			
			// aapt resource value: 0x7f100002
			public const int a11y_template_range = 2131755010;
			
			// aapt resource value: 0x7f100003
			public const int abc_action_bar_home_description = 2131755011;
			
			// aapt resource value: 0x7f100004
			public const int abc_action_bar_up_description = 2131755012;
			
			// aapt resource value: 0x7f100005
			public const int abc_action_menu_overflow_description = 2131755013;
			
			// aapt resource value: 0x7f100006
			public const int abc_action_mode_done = 2131755014;
			
			// aapt resource value: 0x7f100007
			public const int abc_activity_chooser_view_see_all = 2131755015;
			
			// aapt resource value: 0x7f100008
			public const int abc_activitychooserview_choose_application = 2131755016;
			
			// aapt resource value: 0x7f100009
			public const int abc_capital_off = 2131755017;
			
			// aapt resource value: 0x7f10000a
			public const int abc_capital_on = 2131755018;
			
			// aapt resource value: 0x7f10000b
			public const int abc_menu_alt_shortcut_label = 2131755019;
			
			// aapt resource value: 0x7f10000c
			public const int abc_menu_ctrl_shortcut_label = 2131755020;
			
			// aapt resource value: 0x7f10000d
			public const int abc_menu_delete_shortcut_label = 2131755021;
			
			// aapt resource value: 0x7f10000e
			public const int abc_menu_enter_shortcut_label = 2131755022;
			
			// aapt resource value: 0x7f10000f
			public const int abc_menu_function_shortcut_label = 2131755023;
			
			// aapt resource value: 0x7f100010
			public const int abc_menu_meta_shortcut_label = 2131755024;
			
			// aapt resource value: 0x7f100011
			public const int abc_menu_shift_shortcut_label = 2131755025;
			
			// aapt resource value: 0x7f100012
			public const int abc_menu_space_shortcut_label = 2131755026;
			
			// aapt resource value: 0x7f100013
			public const int abc_menu_sym_shortcut_label = 2131755027;
			
			// aapt resource value: 0x7f100014
			public const int abc_prepend_shortcut_label = 2131755028;
			
			// aapt resource value: 0x7f100015
			public const int abc_search_hint = 2131755029;
			
			// aapt resource value: 0x7f100016
			public const int abc_searchview_description_clear = 2131755030;
			
			// aapt resource value: 0x7f100017
			public const int abc_searchview_description_query = 2131755031;
			
			// aapt resource value: 0x7f100018
			public const int abc_searchview_description_search = 2131755032;
			
			// aapt resource value: 0x7f100019
			public const int abc_searchview_description_submit = 2131755033;
			
			// aapt resource value: 0x7f10001a
			public const int abc_searchview_description_voice = 2131755034;
			
			// aapt resource value: 0x7f10001b
			public const int abc_shareactionprovider_share_with = 2131755035;
			
			// aapt resource value: 0x7f10001c
			public const int abc_shareactionprovider_share_with_application = 2131755036;
			
			// aapt resource value: 0x7f10001d
			public const int abc_toolbar_collapse_description = 2131755037;
			
			// aapt resource value: 0x7f10001e
			public const int app_name = 2131755038;
			
			// aapt resource value: 0x7f10001f
			public const int appbar_scrolling_view_behavior = 2131755039;
			
			// aapt resource value: 0x7f100020
			public const int bottom_sheet_behavior = 2131755040;
			
			// aapt resource value: 0x7f100021
			public const int buttons_rect_bottom_center = 2131755041;
			
			// aapt resource value: 0x7f100022
			public const int buttons_rect_bottom_left = 2131755042;
			
			// aapt resource value: 0x7f100023
			public const int buttons_rect_bottom_right = 2131755043;
			
			// aapt resource value: 0x7f100024
			public const int buttons_rect_left_bottom = 2131755044;
			
			// aapt resource value: 0x7f100025
			public const int buttons_rect_left_center = 2131755045;
			
			// aapt resource value: 0x7f100026
			public const int buttons_rect_left_top = 2131755046;
			
			// aapt resource value: 0x7f100027
			public const int buttons_rect_right_bottom = 2131755047;
			
			// aapt resource value: 0x7f100028
			public const int buttons_rect_right_center = 2131755048;
			
			// aapt resource value: 0x7f100029
			public const int buttons_rect_right_top = 2131755049;
			
			// aapt resource value: 0x7f10002a
			public const int buttons_rect_top_center = 2131755050;
			
			// aapt resource value: 0x7f10002b
			public const int buttons_rect_top_left = 2131755051;
			
			// aapt resource value: 0x7f10002c
			public const int buttons_rect_top_right = 2131755052;
			
			// aapt resource value: 0x7f10002d
			public const int buttons_round_bottom_center = 2131755053;
			
			// aapt resource value: 0x7f10002e
			public const int buttons_round_bottom_left = 2131755054;
			
			// aapt resource value: 0x7f10002f
			public const int buttons_round_bottom_left_lower = 2131755055;
			
			// aapt resource value: 0x7f100030
			public const int buttons_round_bottom_left_upper = 2131755056;
			
			// aapt resource value: 0x7f100031
			public const int buttons_round_bottom_right = 2131755057;
			
			// aapt resource value: 0x7f100032
			public const int buttons_round_bottom_right_lower = 2131755058;
			
			// aapt resource value: 0x7f100033
			public const int buttons_round_bottom_right_upper = 2131755059;
			
			// aapt resource value: 0x7f100034
			public const int buttons_round_center_left = 2131755060;
			
			// aapt resource value: 0x7f100035
			public const int buttons_round_center_right = 2131755061;
			
			// aapt resource value: 0x7f100036
			public const int buttons_round_top_center = 2131755062;
			
			// aapt resource value: 0x7f100037
			public const int buttons_round_top_left = 2131755063;
			
			// aapt resource value: 0x7f100038
			public const int buttons_round_top_left_lower = 2131755064;
			
			// aapt resource value: 0x7f100039
			public const int buttons_round_top_left_upper = 2131755065;
			
			// aapt resource value: 0x7f10003a
			public const int buttons_round_top_right = 2131755066;
			
			// aapt resource value: 0x7f10003b
			public const int buttons_round_top_right_lower = 2131755067;
			
			// aapt resource value: 0x7f10003c
			public const int buttons_round_top_right_upper = 2131755068;
			
			// aapt resource value: 0x7f10003d
			public const int character_counter_content_description = 2131755069;
			
			// aapt resource value: 0x7f10003e
			public const int character_counter_pattern = 2131755070;
			
			// aapt resource value: 0x7f10003f
			public const int common_google_play_services_enable_button = 2131755071;
			
			// aapt resource value: 0x7f100040
			public const int common_google_play_services_enable_text = 2131755072;
			
			// aapt resource value: 0x7f100041
			public const int common_google_play_services_enable_title = 2131755073;
			
			// aapt resource value: 0x7f100042
			public const int common_google_play_services_install_button = 2131755074;
			
			// aapt resource value: 0x7f100043
			public const int common_google_play_services_install_text = 2131755075;
			
			// aapt resource value: 0x7f100044
			public const int common_google_play_services_install_title = 2131755076;
			
			// aapt resource value: 0x7f100045
			public const int common_google_play_services_notification_ticker = 2131755077;
			
			// aapt resource value: 0x7f100046
			public const int common_google_play_services_unknown_issue = 2131755078;
			
			// aapt resource value: 0x7f100047
			public const int common_google_play_services_unsupported_text = 2131755079;
			
			// aapt resource value: 0x7f100048
			public const int common_google_play_services_update_button = 2131755080;
			
			// aapt resource value: 0x7f100049
			public const int common_google_play_services_update_text = 2131755081;
			
			// aapt resource value: 0x7f10004a
			public const int common_google_play_services_update_title = 2131755082;
			
			// aapt resource value: 0x7f10004b
			public const int common_google_play_services_updating_text = 2131755083;
			
			// aapt resource value: 0x7f10004c
			public const int common_google_play_services_wear_update_text = 2131755084;
			
			// aapt resource value: 0x7f10004d
			public const int common_open_on_phone = 2131755085;
			
			// aapt resource value: 0x7f10004e
			public const int common_signin_button_text = 2131755086;
			
			// aapt resource value: 0x7f10004f
			public const int common_signin_button_text_long = 2131755087;
			
			// aapt resource value: 0x7f100050
			public const int complicationDrawable_noDataText = 2131755088;
			
			// aapt resource value: 0x7f100051
			public const int complicationDrawable_textTypeface = 2131755089;
			
			// aapt resource value: 0x7f100052
			public const int complicationDrawable_titleTypeface = 2131755090;
			
			// aapt resource value: 0x7f100053
			public const int dismiss_overlay_button_label = 2131755091;
			
			// aapt resource value: 0x7f100054
			public const int do_you_want_to_open_location_settings = 2131755092;
			
			// aapt resource value: 0x7f100055
			public const int fab_transformation_scrim_behavior = 2131755093;
			
			// aapt resource value: 0x7f100056
			public const int fab_transformation_sheet_behavior = 2131755094;
			
			// aapt resource value: 0x7f100057
			public const int generic_cancel = 2131755095;
			
			// aapt resource value: 0x7f100058
			public const int generic_yes = 2131755096;
			
			// aapt resource value: 0x7f100059
			public const int hide_bottom_view_on_scroll_behavior = 2131755097;
			
			// aapt resource value: 0x7f10005a
			public const int mr_button_content_description = 2131755098;
			
			// aapt resource value: 0x7f10005b
			public const int mr_cast_button_connected = 2131755099;
			
			// aapt resource value: 0x7f10005c
			public const int mr_cast_button_connecting = 2131755100;
			
			// aapt resource value: 0x7f10005d
			public const int mr_cast_button_disconnected = 2131755101;
			
			// aapt resource value: 0x7f10005e
			public const int mr_cast_dialog_title_view_placeholder = 2131755102;
			
			// aapt resource value: 0x7f10005f
			public const int mr_chooser_searching = 2131755103;
			
			// aapt resource value: 0x7f100060
			public const int mr_chooser_title = 2131755104;
			
			// aapt resource value: 0x7f100061
			public const int mr_controller_album_art = 2131755105;
			
			// aapt resource value: 0x7f100062
			public const int mr_controller_casting_screen = 2131755106;
			
			// aapt resource value: 0x7f100063
			public const int mr_controller_close_description = 2131755107;
			
			// aapt resource value: 0x7f100064
			public const int mr_controller_collapse_group = 2131755108;
			
			// aapt resource value: 0x7f100065
			public const int mr_controller_disconnect = 2131755109;
			
			// aapt resource value: 0x7f100066
			public const int mr_controller_expand_group = 2131755110;
			
			// aapt resource value: 0x7f100067
			public const int mr_controller_no_info_available = 2131755111;
			
			// aapt resource value: 0x7f100068
			public const int mr_controller_no_media_selected = 2131755112;
			
			// aapt resource value: 0x7f100069
			public const int mr_controller_pause = 2131755113;
			
			// aapt resource value: 0x7f10006a
			public const int mr_controller_play = 2131755114;
			
			// aapt resource value: 0x7f10006b
			public const int mr_controller_stop = 2131755115;
			
			// aapt resource value: 0x7f10006c
			public const int mr_controller_stop_casting = 2131755116;
			
			// aapt resource value: 0x7f10006d
			public const int mr_controller_volume_slider = 2131755117;
			
			// aapt resource value: 0x7f10006e
			public const int mr_dialog_default_group_name = 2131755118;
			
			// aapt resource value: 0x7f10006f
			public const int mr_dialog_groupable_header = 2131755119;
			
			// aapt resource value: 0x7f100070
			public const int mr_dialog_transferable_header = 2131755120;
			
			// aapt resource value: 0x7f100071
			public const int mr_system_route_name = 2131755121;
			
			// aapt resource value: 0x7f100072
			public const int mr_user_route_category_name = 2131755122;
			
			// aapt resource value: 0x7f100073
			public const int mtrl_chip_close_icon_content_description = 2131755123;
			
			// aapt resource value: 0x7f100074
			public const int navigation_drawer_content_description = 2131755124;
			
			// aapt resource value: 0x7f100075
			public const int password_toggle_content_description = 2131755125;
			
			// aapt resource value: 0x7f100076
			public const int path_password_eye = 2131755126;
			
			// aapt resource value: 0x7f100077
			public const int path_password_eye_mask_strike_through = 2131755127;
			
			// aapt resource value: 0x7f100078
			public const int path_password_eye_mask_visible = 2131755128;
			
			// aapt resource value: 0x7f100079
			public const int path_password_strike_through = 2131755129;
			
			// aapt resource value: 0x7f10007a
			public const int requesting_location_access = 2131755130;
			
			// aapt resource value: 0x7f10007b
			public const int search_menu_title = 2131755131;
			
			// aapt resource value: 0x7f10007c
			public const int status_bar_notification_info_overflow = 2131755132;
			
			// aapt resource value: 0x7f10007d
			public const int time_difference_now = 2131755133;
			
			// aapt resource value: 0x7f10007e
			public const int time_difference_short_days_and_hours = 2131755134;
			
			// aapt resource value: 0x7f10007f
			public const int time_difference_short_hours_and_minutes = 2131755135;
			
			// aapt resource value: 0x7f100080
			public const int ws_action_drawer_content_description = 2131755136;
			
			// aapt resource value: 0x7f100081
			public const int ws_navigation_drawer_content_description = 2131755137;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
