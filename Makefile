# Builds the stand-ins, the program and its tests into bin/; `make test` then runs the tests,
# which need a display (see README.md).
bin/OtoscopeForWindows.Tests.dll: $(wildcard src/*/* src/*/*/* stubs/* tests/*/*)
	mkdir -p bin
	gcc -shared -fPIC -O2 -Wall -o bin/libACamDll.so stubs/ACamDll.c
	xbuild /nologo /verbosity:minimal tests/OtoscopeForWindows.Tests/OtoscopeForWindows.Tests.csproj

# The tests' settings start empty: Mono reads them once a process. The last line counts the
# results that NUnit wrote, so that a run which ends early fails.
test: bin/OtoscopeForWindows.Tests.dll
	rm -f bin/OtoscopeForWindows.Tests.dll.config bin/TestResult.xml
	nunit-console -nologo -xml=bin/TestResult.xml bin/OtoscopeForWindows.Tests.dll $(if $(RUN),-run=OtoscopeForWindows.Tests.OtoscopeTests.$(RUN))
	@grep -o '<test-results [^>]*' bin/TestResult.xml | awk -F'"' '{ for (i = 1; i < NF; i += 2) n[$$i] = $$(i + 1); \
		print n[" total="] - n[" errors="] - n[" failures="] " passed, " n[" errors="] + n[" failures="] " failed" }'

.PHONY: test
