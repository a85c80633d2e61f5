/* Stand-in support: calls into the running Mono runtime from the Windows API stand-ins. */
#ifndef VS_MONO_EMBED_H
#define VS_MONO_EMBED_H

#define _GNU_SOURCE
#include <dlfcn.h>
#include <stddef.h>

typedef void *(*mono_fn0)(void);
typedef void *(*mono_fn1)(void *);
typedef void *(*mono_fn2)(void *, const char *);
typedef void *(*mono_fn3)(void *, const char *, const char *);
typedef void *(*mono_fn_method)(void *, const char *, int);
typedef void *(*mono_fn_invoke)(void *, void *, void **, void **);

static void *vs_mono(const char *name)
{
    return dlsym(RTLD_DEFAULT, name);
}

/* Attaches the calling thread to the root domain; every call below needs it. */
static int vs_mono_attach(void)
{
    mono_fn0 root = (mono_fn0)vs_mono("mono_get_root_domain");
    mono_fn1 attach = (mono_fn1)vs_mono("mono_thread_attach");
    if (!root || !attach)
        return 0;
    attach(root());
    return 1;
}

/* Ends the calling thread's attachment, before a thread of the stand-in ends. */
static void vs_mono_detach(void)
{
    mono_fn0 current = (mono_fn0)vs_mono("mono_thread_current");
    mono_fn1 detach = (mono_fn1)vs_mono("mono_thread_detach");
    if (vs_mono_attach() && current && detach)
        detach(current());
}

/* Finds a class in corlib (assembly NULL) or in a loaded assembly named by its simple name. */
static void *vs_mono_class(const char *assembly, const char *name_space, const char *name)
{
    void *image;
    if (!vs_mono_attach())
        return NULL;
    if (assembly == NULL) {
        image = ((mono_fn0)vs_mono("mono_get_corlib"))();
    } else {
        void *aname = ((mono_fn1)vs_mono("mono_assembly_name_new"))((void *)assembly);
        void *loaded = aname ? ((mono_fn1)vs_mono("mono_assembly_loaded"))(aname) : NULL;
        if (!loaded)
            return NULL;
        image = ((mono_fn1)vs_mono("mono_assembly_get_image"))(loaded);
    }
    return ((mono_fn3)vs_mono("mono_class_from_name"))(image, name_space, name);
}

/* Invokes a method by name and argument count; returns the result object or NULL. */
static void *vs_mono_invoke(void *klass, const char *method, int argc, void *target, void **args)
{
    void *exc = NULL, *m, *result;
    if (!klass)
        return NULL;
    m = ((mono_fn_method)vs_mono("mono_class_get_method_from_name"))(klass, method, argc);
    if (!m)
        return NULL;
    result = ((mono_fn_invoke)vs_mono("mono_runtime_invoke"))(m, target, args, &exc);
    return exc ? NULL : result;
}

static void *vs_mono_unbox(void *object)
{
    return object ? ((mono_fn1)vs_mono("mono_object_unbox"))(object) : NULL;
}

#endif
