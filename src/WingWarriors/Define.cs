/*
 * Compile-time constants only: three frame rates, all 30, a 544 by 960 size with integer fractions
 * of it, a 240 by 420 base size with its fractions, and a run of F_ values, each equal to the
 * number in its name.
 */
namespace WingWarriors
{
  public class Define
  {
    /// <summary>
    /// All three rates are 30, so menus and gameplay run at the same base rate.
    /// </summary>
    public const int BASE_FPS = 30;
    public const int MENU_FPS = 30;
    public const int GAME_FPS = 30;
    /// <summary>
    /// Each SIZEXn is SIZEX divided by n and truncated toward zero: 544 / 12 = 45.33 gives 45, and
    /// 544 / 64 = 8.5 gives 8.
    /// </summary>
    public const int SIZEX = 544;
    public const int SIZEX2 = 272;
    public const int SIZEX4 = 136;
    public const int SIZEX8 = 68;
    public const int SIZEX12 = 45;
    public const int SIZEX16 = 34;
    public const int SIZEX24 = 22;
    public const int SIZEX32 = 17;
    public const int SIZEX48 = 11;
    public const int SIZEX64 = 8;
    /// <summary>
    /// The SIZEYn follow the same rule on 960, and every one of them divides exactly, for example
    /// 960 / 64 = 15.
    /// </summary>
    public const int SIZEY = 960;
    public const int SIZEY2 = 480;
    public const int SIZEY4 = 240;
    public const int SIZEY8 = 120;
    public const int SIZEY12 = 80;
    public const int SIZEY16 = 60;
    public const int SIZEY24 = 40;
    public const int SIZEY32 = 30;
    public const int SIZEY48 = 20;
    public const int SIZEY64 = 15;
    /// <summary>
    /// The base sizes are typed short, so they can be assigned to short fields without a cast.
    /// </summary>
    public const short BASE_SIZEX = 240;
    public const short BASE_SIZEY = 420;
    /// <summary>
    /// Each fraction is the base size over n, truncated: 240 / 32 = 7.5 gives 7, and 420 / 8 = 52.5
    /// gives 52.
    /// </summary>
    public const short BASE_SIZEX2 = 120;
    public const short BASE_SIZEX4 = 60;
    public const short BASE_SIZEX8 = 30;
    public const short BASE_SIZEX12 = 20;
    public const short BASE_SIZEX16 = 15;
    public const short BASE_SIZEX24 = 10;
    public const short BASE_SIZEX32 = 7;
    public const short BASE_SIZEY2 = 210;
    public const short BASE_SIZEY4 = 105;
    public const short BASE_SIZEY8 = 52;
    public const short BASE_SIZEY12 = 35;
    public const short BASE_SIZEY16 = 26;
    public const short BASE_SIZEY24 = 17;
    public const short BASE_SIZEY32 = 13;
    /// <summary>
    /// Each F_n equals n. Only the listed values exist, so a name such as F_11 will not compile.
    /// </summary>
    public const int F_1 = 1;
    public const int F_2 = 2;
    public const int F_3 = 3;
    public const int F_4 = 4;
    public const int F_5 = 5;
    public const int F_6 = 6;
    public const int F_7 = 7;
    public const int F_8 = 8;
    public const int F_9 = 9;
    public const int F_10 = 10;
    public const int F_12 = 12;
    public const int F_15 = 15;
    public const int F_20 = 20;
    public const int F_24 = 24;
    public const int F_25 = 25;
    public const int F_28 = 28;
    public const int F_30 = 30;
    public const int F_32 = 32;
    public const int F_33 = 33;
    public const int F_35 = 35;
    public const int F_36 = 36;
    public const int F_39 = 39;
    public const int F_40 = 40;
    public const int F_45 = 45;
    public const int F_48 = 48;
    public const int F_50 = 50;
    public const int F_55 = 55;
    public const int F_60 = 60;
    public const int F_70 = 70;
    public const int F_75 = 75;
    public const int F_80 = 80;
    public const int F_85 = 85;
    public const int F_90 = 90;
    public const int F_91 = 91;
    public const int F_95 = 95;
    public const int F_100 = 100;
    public const int F_105 = 105;
    public const int F_120 = 120;
    public const int F_121 = 121;
    public const int F_151 = 151;
    public const int F_180 = 180;
  }
}
