# make: builds GTXproCMD.exe and the stand-in GTXproApi.dll beside it and beside the tests.
# make test: builds, then runs the tests under Mono.
CONFIG = Release
EXE_DIR = src/GTXproCMD/bin/$(CONFIG)/net48
TEST_DIR = tests/GTXproCMD.Tests/bin/$(CONFIG)/net48
NUGET = $(shell dotnet nuget locals global-packages --list | sed 's/^global-packages: *//')
RUNNER = $(NUGET)xunit.runner.console/2.9.3/tools/net48/xunit.console.exe

build:
	dotnet build -c $(CONFIG) tests/GTXproCMD.Tests
	gcc -shared -fPIC -O2 -Wall -o $(EXE_DIR)/GTXproApi.dll stubs/GTXproApi/GTXproApi.c -lpng
	cp $(EXE_DIR)/GTXproApi.dll $(TEST_DIR)/

test: build
	mono $(RUNNER) $(TEST_DIR)/GTXproCMD.Tests.dll -noshadow -parallel none

.PHONY: build test
