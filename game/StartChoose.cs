public class StartChoose
{
    // 大於 0: 切換場景中
    public static int dofbloginfinish = 0;
}
