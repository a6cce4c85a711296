/* Stand-in for Windows' winmm.dll, for running the server window under Mono on Linux.
   Build it as libwinmm.so beside MvkRunServer.exe: gcc -shared -fPIC -o libwinmm.so winmm.c
   The timer period has no meaning here: both calls accept it and return 0 (success). */
unsigned int timeBeginPeriod(unsigned int period)
{
    (void)period;
    return 0;
}

unsigned int timeEndPeriod(unsigned int period)
{
    (void)period;
    return 0;
}
