/* Stand-in for the native plugin Plugin_20: GL texture names, the render-thread callback, thread ids and the head quaternion. */
#define _GNU_SOURCE
#include <pthread.h>
#include <sys/syscall.h>
#include <unistd.h>

typedef void (*render_thread_callback)(void);

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static render_thread_callback callback = 0;
static int last_tex_name = 0;
static float qx = 0, qy = 0, qz = 0, qw = 1;

void Plugin20RegisterPlugin(void)
{
}

void SetRenderThreadCallback(render_thread_callback cb)
{
	pthread_mutex_lock(&lock);
	callback = cb;
	pthread_mutex_unlock(&lock);
}

/* Unity calls this for GL.IssuePluginEvent; it runs the registered callback. */
void UnityRenderEvent(int eventID)
{
	render_thread_callback cb;
	(void)eventID;
	pthread_mutex_lock(&lock);
	cb = callback;
	pthread_mutex_unlock(&lock);
	if (cb)
		cb();
}

int get_tid(void)
{
	return (int)syscall(SYS_gettid);
}

int get_pid(void)
{
	return (int)getpid();
}

/* A new texture name each call: 1, 2, 3, ... */
int GenGLTexName(void)
{
	int name;
	pthread_mutex_lock(&lock);
	name = ++last_tex_name;
	pthread_mutex_unlock(&lock);
	return name;
}

void StartVRWarpThread(void)
{
}

void ShutDownVRWarpThread(void)
{
}

void init(void)
{
}

/* The head sensor's quaternion: the last one set, identity at start. */
void get_q(float *x, float *y, float *z, float *w)
{
	pthread_mutex_lock(&lock);
	*x = qx;
	*y = qy;
	*z = qz;
	*w = qw;
	pthread_mutex_unlock(&lock);
}

/* What the host calls to turn the head. */
void set_q(float x, float y, float z, float w)
{
	pthread_mutex_lock(&lock);
	qx = x;
	qy = y;
	qz = z;
	qw = w;
	pthread_mutex_unlock(&lock);
}
