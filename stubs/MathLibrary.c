/* Stand-in for the keyboard vendor's native library MathLibrary.dll, which talks to the fitted
   keyboard. There is no keyboard here: the model number is read from the environment variable
   KEYBOARD_TYPE, and -1 is returned when it is unset. Built as a shared object named MathLibrary.dll. */
#include <stdlib.h>

int getKeyboardType(void)
{
    const char *type = getenv("KEYBOARD_TYPE");
    return type ? atoi(type) : -1;
}
