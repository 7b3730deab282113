/* Build: gcc -shared -fPIC -O2 -Wall -o libios_store.so stubs/IOSStore/ios_store.c */
/*
 * Stand-in for the iOS store bridge (the [DllImport("__Internal")] functions of src/IOSIAP.cs).
 * It always answers unpaid: products are said to be available, requests are only reported on
 * standard error, and no purchase ever completes.
 */
#include <stdio.h>

static void report(const char *what, const char *arg)
{
    fprintf(stderr, "ios_store: %s%s%s\n", what, arg ? " " : "", arg ? arg : "");
    fflush(stderr);
}

void InitIAPManager(void)
{
    report("InitIAPManager", NULL);
}

/* C# bool is marshalled as a 4-byte BOOL. */
int IsProductAvailable(void)
{
    return 1;
}

void RequstProductInfo(const char *s)
{
    report("RequstProductInfo", s);
}

void BuyProduct(const char *s)
{
    report("BuyProduct (never completes, unpaid)", s);
}

void IsLogin(void)
{
    report("IsLogin", NULL);
}
