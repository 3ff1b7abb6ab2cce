/// <summary>
/// Kinds 0 to 4, plus values 1, 7 and 30; VIP_NGAY equals DIAMOND.
/// </summary>
public enum Lucky
{
    MONEY,
    DIAMOND,
    CUECUSTOM,
    VIP,
    WHEEL,
    VIP_NGAY = 1,
    VIP_TUAN = 7,
    VIP_THANG = 30
}
