/*
 * Interface texts as public static string arrays, grouped by screen, each holding a Vietnamese
 * text first and its English one second. Some carry composite-format slots such as {0} and {1} for
 * string.Format to fill. Some end in a colon and space, so a value can be appended directly.
 */
using UnityEngine;

public class DefineLanguage
{
    // Start screen
    public static string[] BGLoginPlay = { "Chơi ngay", "Play now" };
    public static string[] BGLoginLogin = { "Đăng nhập", "Log in" };
    /// <summary>
    /// Same wording as BGLoginLogin with the service named; it is a separate field, so each text
    /// can change on its own.
    /// </summary>
    public static string[] BGLoginLoginFB = { "Đăng nhập Facebook", "Log in with Facebook" };
    public static string[] BGLoginRegister = { "Đăng ký", "Sign up" };
    public static string[] BGLoginHelp = { "Trợ giúp", "Help" };

    // Login
    public static string[] LoginLoginTitle = { "Đăng nhập", "Log in" };
    public static string[] LoginUserName = { "Tài khoản", "Username" };
    public static string[] LoginPassWord = { "Mật khẩu", "Password" };
    public static string[] LoginPHUserName = { "Nhập tài khoản", "Enter username" };
    public static string[] LoginPHPassword = { "Nhập mật khẩu", "Enter password" };
    public static string[] LoginRemember = { "Nhớ mật khẩu", "Remember me" };
    public static string[] LoginLosePassword = { "Quên mật khẩu?", "Forgot password?" };
    public static string[] LoginLogin = { "Đăng nhập", "Log in" };
    public static string[] LoginRegister = { "Đăng ký", "Sign up" };
    public static string[] LoginDisconnect = { "Mất kết nối máy chủ, vui lòng thử lại.", "Lost connection to the server, please try again." };

    // Register
    public static string[] RegisterRegister = { "Đăng ký", "Sign up" };
    public static string[] RegisterUserName = { "Tài khoản", "Username" };
    public static string[] RegisterPassword = { "Mật khẩu", "Password" };
    /// <summary>
    /// RegisterRePassword and RegisterPHRePassword differ only in English ("Confirm password"
    /// against "Re-enter password"); the Vietnamese is the same in both.
    /// </summary>
    public static string[] RegisterRePassword = { "Nhập lại mật khẩu", "Confirm password" };
    public static string[] RegisterEmail = { "Email", "Email" };
    public static string[] RegisterPHUserName = { "Nhập tài khoản", "Enter username" };
    public static string[] RegisterPHPassword = { "Nhập mật khẩu", "Enter password" };
    public static string[] RegisterPHRePassword = { "Nhập lại mật khẩu", "Re-enter password" };
    public static string[] RegisterPHEmail = { "Nhập email", "Enter email" };
    public static string[] RegisterSuccess = { "Đăng ký thành công!", "Sign-up successful!" };

    // Reset password
    public static string[] ResetTitle = { "Lấy lại mật khẩu", "Reset password" };
    public static string[] ResetUserName = { "Tài khoản", "Username" };
    public static string[] ResetEmail = { "Email", "Email" };
    public static string[] ResetPHUserName = { "Nhập tài khoản", "Enter username" };
    public static string[] ResetPHEmail = { "Nhập email", "Enter email" };
    public static string[] ResetReset = { "Lấy lại", "Reset" };

    // Quit dialog
    public static string[] DialogQuitWarning = { "Bạn có muốn thoát game?", "Do you want to quit the game?" };
    public static string[] DialogButtonQuit = { "Thoát", "Quit" };
    public static string[] DialogButtonCancel = { "Hủy", "Cancel" };

    // Notifications
    public static string[] NotifyAccountTitle = { "Lỗi tài khoản:", "Account error:" };
    /// <summary>
    /// The username rule exists here only as text, 4 to 20 letters, digits or _; any check made
    /// elsewhere must use the same bounds for this message to be right.
    /// </summary>
    public static string[] NotifyUserNameLength = { "Tài khoản gồm 4-20 chữ, số hoặc _.", "Username must be 4-20 letters, digits or _." };
    /// <summary>
    /// States 6 to 30 characters with no limit on which characters, unlike the username rule above.
    /// </summary>
    public static string[] NotifyPasswordLength = { "Mật khẩu gồm 6-30 ký tự.", "Password must be 6-30 characters." };
    public static string[] NotifyRePassWrong = { "Mật khẩu nhập lại không khớp.", "Passwords do not match." };
    public static string[] NotifyEmailBlank = { "Vui lòng nhập email.", "Please enter your email." };
    public static string[] NotifyWrongEmail = { "Email không hợp lệ.", "Invalid email." };
    public static string[] NotifyPhoneBlank = { "Vui lòng nhập số điện thoại.", "Please enter your phone number." };
    public static string[] NotifyWrongPhone = { "Số điện thoại không hợp lệ.", "Invalid phone number." };
    /// <summary>
    /// {0} takes the field's name: string.Format(NotifyDigitInputOnly[1], "Card code") gives "Card
    /// code must contain digits only."
    /// </summary>
    public static string[] NotifyDigitInputOnly = { "{0} chỉ được nhập số.", "{0} must contain digits only." };
    public static string[] NotifyLoginFBFail = { "Đăng nhập Facebook thất bại.", "Facebook login failed." };
    public static string[] NotifyNoUserOnline = { "Không có người chơi nào đang online.", "No players online." };

    // Facebook share
    public static string[] FBShareNameGame = { "Bida Phỏm", "Bida Phom" };
    public static string[] FBShareTitle = { "Cùng chơi Bida Phỏm nào!", "Come play Bida Phom!" };
    public static string[] FBShareContent = { "Tải game và nhận quà miễn phí!", "Get the game and claim free gifts!" };
    public static string[] FBShareSuccess = { "Chia sẻ thành công!", "Shared successfully!" };
    public static string[] FBShareFail = { "Chia sẻ thất bại.", "Sharing failed." };
    public static string[] FBShareCancel = { "Bạn đã hủy chia sẻ.", "Sharing cancelled." };

    // Menu
    public static string[] MenuMenu = { "Menu", "Menu" };
    public static string[] MenuBack = { "Quay lại", "Back" };
    public static string[] MenuOnline = { "Online", "Online" };
    public static string[] MenuMenu22 = { "Trung cấp", "Intermediate" };
    public static string[] MenuMenu23 = { "Cao cấp", "Advanced" };
    public static string[] MenuMenu23CommingSoon = { "Sắp ra mắt", "Coming soon" };
    /// <summary>
    /// {0} is the inviter and {1} the stake: string.Format(MenuMessageInvite[1], "P1",
    /// CommonFunction.FormatGold(5000)) gives "P1 invites you to play for 5.000."
    /// </summary>
    public static string[] MenuMessageInvite = { "{0} mời bạn chơi với mức cược {1}.", "{0} invites you to play for {1}." };
    /// <summary>
    /// Ends with ": " and has no slot, so the value is appended: "Room: " + name.
    /// </summary>
    public static string[] Menu2ContentRoom = { "Phòng: ", "Room: " };
    public static string[] Menu2ContentSoLaBai = { "Số lá bài: ", "Cards: " };
    /// <summary>
    /// Complete texts with their values written in (2 - 4 players, aiming line yes, pocket 10 bet
    /// yes); they carry no slot and no trailing space.
    /// </summary>
    public static string[] Menu2ContentSoNguoiChoi = { "Số người chơi: 2 - 4", "Players: 2 - 4" };
    public static string[] Menu2ContentDuongDan = { "Đường dẫn: Có", "Aiming line: Yes" };
    public static string[] Menu2ContentMucCuoc = { "Mức cược: ", "Bets: " };
    public static string[] Menu2ContentCuocLo10 = { "Cược lỗ 10: Có", "Pocket 10 bet: Yes" };
    public static string[] Menu2ContentSoSeo = { "Số sẹo: ", "Penalties: " };
    /// <summary>
    /// string.Format(TypeRoomRQLevel[1], 5, "Advanced") gives "Reach level 5 to enter the Advanced
    /// room."; the gold and diamond texts take their amount in {0} the same way.
    /// </summary>
    public static string[] TypeRoomRQLevel = { "Cần đạt cấp {0} để vào phòng {1}.", "Reach level {0} to enter the {1} room." };
    public static string[] TypeRoomRQGold = { "Cần {0} vàng để vào phòng {1}.", "You need {0} gold to enter the {1} room." };
    public static string[] TypeRoomRQDiamond = { "Cần {0} kim cương để vào phòng {1}.", "You need {0} diamonds to enter the {1} room." };
    /// <summary>
    /// No slots: the VIP rule is stated without any value.
    /// </summary>
    public static string[] TypeRoomRQVIP = { "Chỉ thành viên VIP được vào phòng này.", "Only VIP members can enter this room." };

    // Daily login reward
    public static string[] DailyLoginRewardTitle = { "Quà đăng nhập hằng ngày", "Daily login reward" };
    public static string[] DailyLoginRewardGetReward = { "Nhận thưởng", "Claim" };
    public static string[] DailyLoginRewardToday = { "Hôm nay", "Today" };

    // Setting
    public static string[] SettingTutorial = { "Hướng dẫn", "Tutorial" };
    public static string[] SettingLabelLogin = { "Đăng nhập", "Log in" };
    public static string[] SettingLogOut = { "Đăng xuất", "Log out" };
    public static string[] SettingSoundOn = { "Bật âm thanh", "Sound on" };
    public static string[] SettingSoundOff = { "Tắt âm thanh", "Sound off" };
    public static string[] SettingLabelPhoneNumber = { "Số điện thoại", "Phone number" };

    // Shop
    public static string[] BuyGoldDiamondDialogTitle = { "Nạp thẻ cào", "Top up with a phone card" };
    public static string[] BuyGoldDiamondDialogBITTitle = { "Nạp thẻ BIT", "Top up with a BIT card" };
    public static string[] BuyGoldDiamondDialogNumberCard = { "Mã thẻ", "Card code" };
    /// <summary>
    /// Same text as BuyGoldDiamondDialogNumberCard in a separate field; like the serial text below,
    /// it fits the {0} of NotifyDigitInputOnly.
    /// </summary>
    public static string[] BuyGoldDiamondDialogNumberCardNoti = { "Mã thẻ", "Card code" };
    public static string[] BuyGoldDiamondDialogSeriNumberNoti = { "Số seri", "Serial number" };

    // Lucky box
    public static string[] LuckyBoxTurn = { "lượt", "spins" };
    public static string[] LuckyBoxCantSpin = { "Bạn đã hết lượt quay.", "You have no spins left." };
    public static string[] LuckyBoxLogOutToAddFreeTurn = { "Đăng nhập lại để nhận lượt quay miễn phí.", "Log in again to get free spins." };
    public static string[] TypeVIPDay = { "VIP 1 ngày", "1-day VIP" };
    public static string[] TypeVIPWeek = { "VIP 1 tuần", "1-week VIP" };
    public static string[] TypeVIPMonth = { "VIP 1 tháng", "1-month VIP" };

    // Mailbox
    public static string[] MailBoxNotification = { "Thông báo", "Notices" };
    public static string[] MailBoxMission = { "Nhiệm vụ", "Missions" };
    public static string[] MailBoxTitleReward = { "Phần thưởng", "Rewards" };
    public static string[] MailBoxCreateTime = { "Thời gian", "Date" };
    public static string[] MailBoxContent = { "Nội dung", "Content" };
    public static string[] MailBoxContentReward = { "Nhiệm vụ", "Mission" };
    public static string[] MailBoxReward = { "Phần thưởng", "Reward" };
    public static string[] MailBoxStatus = { "Trạng thái", "Status" };
    /// <summary>
    /// MailBoxClaimReward and MailBoxRewarded name a reward's two states, before and after it is
    /// taken.
    /// </summary>
    public static string[] MailBoxClaimReward = { "Nhận", "Claim" };
    public static string[] MailBoxRewarded = { "Đã nhận", "Claimed" };
    public static string[] MailBoxCantDelete = { "Không thể xóa thư này.", "This mail cannot be deleted." };
    public static string[] MailBoxDeleteSuccess = { "Đã xóa thư.", "Mail deleted." };

    // Ranking
    public static string[] RankingRich = { "Đại gia", "Richest" };
    public static string[] RankingMaster = { "Cao thủ", "Masters" };
    public static string[] RankingOnlineTime = { "Chăm chỉ", "Most active" };
    public static string[] RankingTitleRich = { "Tài sản", "Gold" };
    public static string[] RankingTitleMaster = { "Số trận thắng", "Wins" };
    public static string[] RankingTitleOnlineTime = { "Thời gian online", "Online time" };
    public static string[] RankingRank = { "Hạng", "Rank" };
    public static string[] RankingLevel = { "Cấp độ", "Level" };
    public static string[] RankingName = { "Người chơi", "Player" };
    public static string[] RankingAchievement = { "Thành tích", "Achievement" };
    public static string[] Ranking3Reward = { "Thưởng top 3", "Top 3 rewards" };
    /// <summary>
    /// Ends in a space, so the remaining time is appended: "Time left: " + value.
    /// </summary>
    public static string[] RankingTimeLeft = { "Còn lại: ", "Time left: " };

    // Friend / invite
    public static string[] FriendAccName = { "Tên tài khoản", "Username" };
    public static string[] FriendTotalMoney = { "Tổng tiền", "Total gold" };
    public static string[] FriendRank = { "Hạng", "Rank" };
    public static string[] FriendLevel = { "Cấp độ", "Level" };
    public static string[] FriendSelected = { "Đã chọn", "Selected" };
    public static string[] FriendSelectedAll = { "Chọn tất cả", "Select all" };
    public static string[] FriendInviteLower = { "Mời", "Invite" };
    public static string[] FriendButtonTransfer = { "Gửi", "Send" };

    // Help / intro / hotline
    public static string[] HelpTitle = { "Góp ý", "Feedback" };
    public static string[] HelpButtonComment = { "Góp ý", "Feedback" };
    public static string[] HelpButtonIntro = { "Giới thiệu", "About" };
    public static string[] HelpButtonHotline = { "Hotline", "Hotline" };
    public static string[] HelpTitleHotline = { "Hỗ trợ", "Support" };
    public static string[] HelpTitleCallMobile = { "Gọi điện", "Call" };
    public static string[] HelpTitleSendMail = { "Gửi email", "Send email" };
    public static string[] HelpTitleOpenWeb = { "Mở website", "Open website" };
    public static string[] ChatInputChat = { "Nhập nội dung...", "Type a message..." };
    public static string[] IntroTitle = { "Giới thiệu", "About" };
    /// <summary>
    /// These intro labels carry no slot, so the version, date, size and other values go beside
    /// them.
    /// </summary>
    public static string[] IntroVersion = { "Phiên bản", "Version" };
    public static string[] IntroDateUpdate = { "Ngày cập nhật", "Updated" };
    public static string[] IntroCodeVersion = { "Mã phiên bản", "Build" };
    public static string[] IntroFileSize = { "Dung lượng", "File size" };
    public static string[] IntroLanguage = { "Ngôn ngữ", "Language" };
    public static string[] IntroDevBy = { "Phát triển bởi", "Developed by" };
    public static string[] IntroCopyRight = { "Bản quyền", "Copyright" };

    // Tutorial
    public static string[] TutorialTitle = { "Hướng dẫn", "Tutorial" };
    public static string[] RuleTitle = { "Luật chơi", "Rules" };
}
